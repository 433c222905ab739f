/*
 * Translates the visible text of a page's labels and buttons using a list of language items.
 * SetLanguageGlobal looks at the page's root Content: for an AbsoluteLayout it rewrites the direct
 * Label and Button children and gathers the StackLayout children, and for a StackLayout it gathers
 * only the StackLayout children. Each gathered stack goes to SetLanguageOnStack, which walks
 * nested StackLayouts recursively. A control's current text is passed as the lookup value, so the
 * text shown before translation acts as the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.Shared.Utils;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.Shared
{
    public class BaseContentPage : ContentPage
    {
        public async Task SetLanguageGlobal(LanguageResponse response, string module)
        {
            try
            {
                // An empty or missing list leaves every text untouched. A null response throws
                // here and ends in the alert below.
                if (response.Languages == null || response.Languages.Count < 1) { return; }

              
                List<LanguageItem> langs = response.Languages;

                IEnumerable<View> views = Enumerable.Empty<View>();

                // Types are compared exactly, so any other root layout, or a subclass of these
                // two, leaves views empty and nothing is translated.
                if (this.Content.GetType()== typeof(AbsoluteLayout))
                {
                    var abs = (AbsoluteLayout)Content;

                    foreach (Label l in abs.Children.Where(x => x.GetType() == typeof(Label)))
                    {
                        l.Text = LanguageUtil.GetLanguageValue(langs, l.Text, module);
                    }

                    foreach (Button l in abs.Children.Where(x => x.GetType() == typeof(Button)))
                    {
                        l.Text = LanguageUtil.GetLanguageValue(langs, l.Text, module);
                    }
                    views = abs.Children.Where(x => x.GetType() == typeof(StackLayout));
                }
                else if (this.Content.GetType() == typeof(StackLayout))
                {
                    var abs = (StackLayout)Content;
                    views = abs.Children.Where(x => x.GetType() == typeof(StackLayout));
                }

                foreach (var child in views)
                {
                    await SetLanguageOnStack((StackLayout)child, langs, module);
                }

            }
            catch (Exception ex)
            {
                // Any failure, including a null Content, is shown as an alert with the exception
                // message and is not rethrown.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        protected async Task SetLanguageOnStack(StackLayout stack, List<LanguageItem> langs, string module)
        {
            if (stack != null)
            {
                // Matching on the exact runtime type means controls derived from Label or Button
                // are skipped.
                foreach (Label label in stack.Children.Where(x => x.GetType() == typeof(Label)))
                {
                    label.Text = LanguageUtil.GetLanguageValue(langs, label.Text, module);
                }
                foreach (Button button in stack.Children.Where(x => x.GetType() == typeof(Button)))
                {
                    button.Text = LanguageUtil.GetLanguageValue(langs, button.Text, module);
                }

                IEnumerable<View> children = stack.Children.Where(x => x.GetType() == typeof(StackLayout));

                foreach (var child in children)
                {
                    StackLayout stackLayout = (StackLayout)child;
                    var childChildren = stackLayout.Children.Where(x => x.GetType() == typeof(StackLayout));

                    // A child holding further stacks is handled by recursion, which also
                    // translates its own labels and buttons. Otherwise its labels and buttons are
                    // translated here directly.
                    if (childChildren != null && childChildren.Count() > 0)
                    {
                        await SetLanguageOnStack((StackLayout)child, langs, module);
                    }
                    else
                    {
                        foreach (Label ch in stackLayout.Children.Where(x => x.GetType() == typeof(Label)))
                        {
                            ch.Text = LanguageUtil.GetLanguageValue(langs, ch.Text, module);
                        }
                        foreach (Button ch in stackLayout.Children.Where(x => x.GetType() == typeof(Button)))
                        {
                            ch.Text = LanguageUtil.GetLanguageValue(langs, ch.Text, module);
                        }
                    }
                }
            }
        }
    }
}
