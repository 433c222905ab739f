/*
 * Checks each edit of an EntryLine through its TextChanged event while the behavior is attached.
 * The new text runs through optional length, decimal-place and regex limits, then the IsUnicode
 * and ContainEmoji checks, and the entry gets either the new text or the previous text back. The
 * limits are bindable; zero or an empty Expression turns that check off.
 */
using System.Text.RegularExpressions;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.Behaviors
{
    public class EntryLineValidator : Behavior<EntryLine>
    {
        public static readonly BindableProperty DecimalPointProperty =
          BindableProperty.Create("DecimalPoints", typeof(int), typeof(EntryLineValidator), default(int), BindingMode.TwoWay);
        public static readonly BindableProperty ExpressionProperty =
            BindableProperty.Create("Expression", typeof(string), typeof(EntryLineValidator), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty MaxLengthProperty =
                    BindableProperty.Create("MaxLength", typeof(int), typeof(EntryLineValidator), default(int), BindingMode.TwoWay);



        public int DecimalPoints
        {
            get { return (int)GetValue(DecimalPointProperty); }
            set { SetValue(DecimalPointProperty, value); }
        }



        public string Expression
        {
            get { return (string)GetValue(ExpressionProperty); }
            set { SetValue(ExpressionProperty, value); }
        }
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(EntryLine bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        /// <summary>
        /// Removing the handler mirrors OnAttachedTo, so a detached behavior stops rewriting the
        /// entry's text.
        /// </summary>
        protected override void OnDetachingFrom(EntryLine bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty edit is accepted untouched, so the field can always be cleared.
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;

            string text = e.NewTextValue;
            if (MaxLength > 0 && text.Length > MaxLength)
            {
                text = e.OldTextValue;
            }
            // Each check runs on the current candidate, so after one reverts to OldTextValue the
            // later checks test that older text. Only the part after the first dot is counted:
            // with DecimalPoints 2, "12.345" gives "345", three digits, so the edit is undone.
            if (DecimalPoints > 0 && !string.IsNullOrEmpty(text))
            {
                var b = text.Split('.');
                if (b.Length > 1 && b[1].Length > DecimalPoints)
                {
                    text = e.OldTextValue;
                }
            }

            // Regex.IsMatch is unanchored, so Expression needs ^ and $ to limit the whole text.
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(Expression))
            {
                if (!Regex.IsMatch(text, Expression))
                {
                    text = e.OldTextValue;
                }
            }
            
            // The empty checks guard against a reverted OldTextValue that is null or empty.
            if (!string.IsNullOrEmpty(text) && text.IsUnicode())
            {
                text = e.OldTextValue;
            }
            if (!string.IsNullOrEmpty(text) && text.ContainEmoji())
            {
                text = e.OldTextValue;
            }
            ((EntryLine)sender).Text = text;
        }
    }
}
