using System;
using Xamarin.Forms;
namespace Lorrerex.Solution.Mobile.TimeSheet.Converter
{
	public class StringToIcon : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The parameter must be a Label whose text is the marker to look for. The marker is
			// kept in its ClassId on first use, because the Label's text is rewritten with the
			// value below, and the Label shows only while the current value matches.
			if (((Label)parameter).ClassId == null) ((Label)parameter).ClassId = ((Label)parameter).Text;
			((Label)parameter).IsVisible = false;

			if (!string.IsNullOrEmpty((string)value))
			{
				string d = (string)value;

				string pattern = ((Label)parameter).ClassId.Trim();



				// Leave markers need only a non-empty status.
				if (pattern.Contains("LV"))
				{
					if (!string.IsNullOrEmpty(d))
						return true;
				}
				else
				{
					if (d.Contains(pattern))
					{
						string[] fields = d.Split(' ');

						foreach (string field in fields)
						{
							if (field.Contains(pattern))
							{
								// Strips the marker and brackets, e.g. field "OT(1.5)" with marker
								// "OT" gives "1.5", shown as green "+1.5".
								string result = field.Replace(pattern, "").Replace("(", "").Replace(")", "");

								if (pattern.Contains("OT"))
								{
									result = string.Format("+{0}", result);

									((Label)parameter).TextColor = Color.Green;
								}
								if (pattern.Contains("LT"))
								{
									result = string.Format("-{0}", result);

									((Label)parameter).TextColor = Color.Red;
								}

								((Label)parameter).Text = result;

								((Label)parameter).IsVisible = true;

								// Only the first field holding the marker is shown.
								break;
							}
						}

						return true;
					}
				}


			}
			// An empty status or no matching marker yields false.
			return false;
		}

		public object ConvertBack(object value, object compare, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
