/*
 * Plain data holder for one settings-menu entry: its key, display text, detail line, image name
 * and the page type it targets.
 */
using System;
namespace Lorrerex.Solution.Mobile.App.Model
{
    public class SettingMenuItem
    {
        public SettingMenuItem()
        {
            // Entries open AppSettingPage unless the caller sets another type.
            TargetType = typeof(AppSettingPage);
        }

        public string Key { get; set; }
        public string Text { get; set; }
        public string Detail { get; set; }
        public Type TargetType { get; set; }
        public string Image { get; set; }
    }
}
