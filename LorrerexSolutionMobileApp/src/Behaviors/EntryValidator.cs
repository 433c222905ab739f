/*
 * Keeps an Entry's text within the configured rules by checking each change and writing back
 * either the new text or the previous text. Attaching subscribes the handler to TextChanged and
 * detaching removes it, so checks run only while the behavior is attached. The handler passes one
 * working value through length, decimal, pattern and two extension checks in that order. A failed
 * check swaps in OldTextValue, and later checks then inspect that old text.
 */
using System.Text.RegularExpressions;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.Behaviors
{
    /// <summary>
    /// Same rules as EntryLineValidator, but the defaults are MaxLength 50 and DecimalPoints 2, and
    /// both checks always run.
    /// </summary>
    public class EntryValidator : Behavior<Entry>
    {
        public static readonly BindableProperty DecimalPointProperty =
            BindableProperty.Create("DecimalPoints", typeof(int), typeof(EntryValidator), 2, BindingMode.TwoWay);
        public static readonly BindableProperty ExpressionProperty =
            BindableProperty.Create("Expression", typeof(string), typeof(EntryValidator), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty MaxLengthProperty =
                    BindableProperty.Create("MaxLength", typeof(int), typeof(EntryValidator), 50, BindingMode.TwoWay);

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

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unsubscribing here stops a detached behavior from still rewriting the Entry's text.
            bindable.TextChanged -= OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;

            string text = e.NewTextValue;
            // With no guard on zero, MaxLength 0 rejects every non-empty input.
            if (text.Length > MaxLength)
            {
                text = e.OldTextValue;
            }
            // DecimalPoints 0 rejects any text with a digit after a '.'.
            var b = (text ?? string.Empty).Split('.');
            if (b.Length > 1 && b[1].Length > DecimalPoints)
            {
                text = e.OldTextValue;
            }

            // Expression is applied to the whole text; an empty pattern turns this check off.
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(Expression))
            {
                if (!Regex.IsMatch(text, Expression))
                {
                    text = e.OldTextValue;
                }
            }
            // Because rollbacks happen earlier, these checks may run on OldTextValue rather than
            // the typed text.
            if (!string.IsNullOrEmpty(text) && text.IsUnicode())
            {
                text = e.OldTextValue;
            }
            if (!string.IsNullOrEmpty(text) && text.ContainEmoji())
            {
                text = e.OldTextValue;
            }
            ((Entry)sender).Text = text;
        }
    }
}
