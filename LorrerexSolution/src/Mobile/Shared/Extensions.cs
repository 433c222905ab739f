using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Lorrerex.Solution.Mobile.Shared
{
    public static class Extensions
    {
        /// <summary>
        /// True when the text holds a character outside ASCII.
        /// </summary>
        public static bool IsUnicode(this string text)
        {
            return text != null && text.Any(c => c > 127);
        }

        /// <summary>
        /// True when the text holds an emoji or another pictograph.
        /// </summary>
        public static bool ContainEmoji(this string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            for (int i = 0; i < text.Length; i++)
            {
                UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(text, i);
                if (category == UnicodeCategory.Surrogate || category == UnicodeCategory.OtherSymbol || char.IsSurrogate(text, i)) return true;
            }
            return false;
        }

        /// <summary>
        /// Groups the items by their Title, in the order the titles first appear. Each group is
        /// made with its title and ShortTitle (and takes the first item's SubTitle where both
        /// have one).
        /// </summary>
        public static ObservableCollection<TGroup> ToGroup<TItem, TGroup>(this IEnumerable<TItem> items) where TGroup : ICollection<TItem>
        {
            var groups = new ObservableCollection<TGroup>();
            if (items == null) return groups;
            foreach (var rows in items.GroupBy(i => Read(i, "Title")))
            {
                TItem first = rows.First();
                var group = (TGroup)Activator.CreateInstance(typeof(TGroup), rows.Key, Read(first, "ShortTitle"));
                var subTitle = typeof(TGroup).GetProperty("SubTitle");
                if (subTitle != null) subTitle.SetValue(group, Read(first, "SubTitle"));
                foreach (TItem item in rows) group.Add(item);
                groups.Add(group);
            }
            return groups;
        }

        /// <summary>
        /// As ToGroup, with the groups in descending order of title.
        /// </summary>
        public static ObservableCollection<TGroup> ToGroupSortDesc<TItem, TGroup>(this IEnumerable<TItem> items) where TGroup : ICollection<TItem>
        {
            return items.ToGroup<TItem, TGroup>().OrderByDescending(g => Read(g, "Title")).ToObservableCollection();
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }

        private static string Read(object item, string property)
        {
            return item?.GetType().GetProperty(property)?.GetValue(item) as string;
        }
    }
}
