using Lorrerex.Solution.Mobile.Shared.Helper;
using System.ComponentModel;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;
using Xamarin.Forms.Maps;
using Lorrerex.Solution.Mobile.TimeSheet.ViewModels;
using Newtonsoft.Json;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Core.NetStandard.CodeHelper.Extensions;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Duty : TimeSheetContentPage, INotifyPropertyChanged
	{
	}
}
