/*
 * Records a time-clock entry (In, Out and optional lunch or break pairs) for the signed-in
 * employee, or for a chosen employee when the role is not "emp". On first appearance the page adds
 * a placeholder map and then loads its configuration from the server. That configuration sets the
 * Wi-Fi, camera and SafeEntry flags and builds the pickers, after which the page fills the
 * employee list, resolves a location and asks for storage and camera permissions. Location results
 * are kept in labels (lblLatitude, lblLongitude, lblLocation, lblSSID) that Submit reads later,
 * and the hid* labels hold "1" for each optional picker whose row the In/Out choice may show.
 * Submit validates the form and builds a ScanItem. It then either hands the request to the camera
 * page or posts it and opens the journal.
 */
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.Mobile.App.Interfaces;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Scan : TimeSheetContentPage
	{
		/// <summary>
		/// True when the server token "WifiLocation" is "1" or "2"; BindMap then tries the Wi-Fi
		/// lookup before device GPS.
		/// </summary>
		public bool WifiLocation { get; set; }
		/// <summary>
		/// True only for token value "2": with no SSID, the location stays disabled instead of
		/// falling back to GPS.
		/// </summary>
		public bool WifiRestrict { get; set; }
		/// <summary>
		/// When set and the role is "emp", Submit pushes ScanCamera with the built request instead
		/// of posting it here.
		/// </summary>
		public bool InOutCamera { get; set; }
		/// <summary>
		/// True for SafeEntry "1" or "2"; together with the "emp" role it shows the temperature
		/// row.
		/// </summary>
		public bool OnSafeEntry { get; set; }
		/// <summary>
		/// Raw SafeEntry token; "2" limits the temperature pickers to the "In" choice.
		/// </summary>
		public string SafeEntryValue { get; set; }

		public Scan()
		{
			InitializeComponent();
			// Makes the setup in OnAppearing run once, so returning from ViewJournal2 or
			// ScanCamera keeps the form and the location as they were.
			OnFirstLoad = true;
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			IsLoading = true;

			if (OnFirstLoad)
			{
				// EnableLocation returns void, so it starts here and the awaited steps below go on
				// without waiting for its alerts.
				EnableLocation();
				// InitControls must run before BindMap, because it sets WifiLocation and
				// WifiRestrict, which BindMap reads.
				await InitControls();
				await FillEmpNo();
				await BindMap();

				await GetPermissions();

				OnFirstLoad = false;
			}

			IsLoading = false;
		}

		private async void btnSubmit_Clicked(object sender, EventArgs e)
		{
			IsLoading = true;

			await Submit();

			IsLoading = false;
		}

		private async void btnView_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new ViewJournal2(false));
		}

		private void ddlInOut_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only pickers the server marked visible (hid label "1") are toggled, and they show
			// only for "In"; other rows keep their state.
			if (hidJobNo.Text == "1") slJobNo.IsVisible = ((OptionItem)ddlInOut.SelectedItem).Value == "In";
			if (hidSubCategory.Text == "1") slSubCategory.IsVisible = ((OptionItem)ddlInOut.SelectedItem).Value == "In";
			if (hidActivityNo.Text == "1") slActivityNo.IsVisible = ((OptionItem)ddlInOut.SelectedItem).Value == "In";
			if (hidTaskNo.Text == "1") slTaskNo.IsVisible = ((OptionItem)ddlInOut.SelectedItem).Value == "In";

			ShowHideTemperatureControl(((OptionItem)ddlInOut.SelectedItem).Value);
		}

		private async void ddlJobNo_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Submit resets the job picker to -1 after a successful post, which raises this
				// handler; the check skips the sub-category reload in that case.
				if (ddlJobNo.SelectedIndex != -1)
				{
					if (hidSubCategory.Text == "1")
					{
						var response = await GetSubCategory(((OptionItem)ddlJobNo.SelectedItem).Value.ToString());

						ObservableCollection<OptionItem> ddlitems = new ObservableCollection<OptionItem>();
						OptionItem op = new OptionItem();

						// Index 0 is a placeholder with an empty Value, and it is the one selected
						// after each reload.
						op.Value = "";
						op.Text = "Please Select";
						ddlitems.Add(op);

						foreach (KeyValuePair<string, string> pair in response.subCategories)
						{
							op = new OptionItem();

							// The trimmed key is the code Submit sends, and the trimmed value is
							// the text shown.
							op.Value = pair.Key.Trim();
							op.Text = pair.Value.Trim();
							ddlitems.Add(op);
						}

						ddlSubCategory.ItemsSource = ddlitems;
						ddlSubCategory.SelectedIndex = 0;
					}
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("Alert", ex.Message, "OK");
			}
		}

		/// <summary>
		/// Checks storage and camera, requests only those not yet granted, and returns false as
		/// soon as one requested permission comes back as neither Granted nor Unknown.
		/// </summary>
		public static async Task<bool> GetPermissions()
		{
			var permissionsGranted = true;
			var permissionsStartList = new List<Permission> { Permission.Storage, Permission.Camera };
			var permissionsNeededList = new List<Permission>();

			try
			{
				foreach (var val in permissionsStartList)
				{
					var status = await CrossPermissions.Current.CheckPermissionStatusAsync(val);

					if (status != PermissionStatus.Granted)
					{
						permissionsNeededList.Add(val);
					}
				}
			}
			catch (Exception ex) { }

			// When both are already granted, this is called with an empty array and the method
			// returns true.
			var results = await CrossPermissions.Current.RequestPermissionsAsync(permissionsNeededList.ToArray());

			try
			{
				foreach (var val in permissionsNeededList)
				{
					// A permission missing from the results counts as Unknown and so as granted.
					var status = PermissionStatus.Unknown;

					if (results.ContainsKey(val)) status = results[val];

					if (status == PermissionStatus.Granted || status == PermissionStatus.Unknown)
					{

						permissionsGranted = true;

					}
					else
					{
						permissionsGranted = false;

						break;
					}
				}


			}
			catch (Exception ex) { }

			return permissionsGranted;
		}
		private bool IsGeolocationAvailable
		{
			get
			{
				if (!CrossGeolocator.Current.IsGeolocationAvailable)
					return false;

				return CrossGeolocator.Current.IsGeolocationAvailable;
			}
		}
		/// <summary>
		/// Returns null when geolocation is unavailable or disabled, when location permission is
		/// not granted, on any exception, on no fix, or on a fix of exactly (0,0).
		/// </summary>
		public async Task<Position?> GetPosition()
		{
			try
			{

				var locator = CrossGeolocator.Current;

				// The Geolocator plugin takes this accuracy in metres.
				locator.DesiredAccuracy = 50;

				if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
					return null;

				var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

				if (permissionStatus != PermissionStatus.Granted) return null;

				// Waits at most 5 seconds with no cancellation token, and asks for the heading as
				// well.
				var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5), null, true);

				if (position != null)
				{
					// A fix at exactly latitude 0 and longitude 0 is treated as no fix.
					if (position.Latitude.Equals(0) && position.Longitude.Equals(0)) return null;

					return new Position(position.Latitude, position.Longitude);
				}
			}
			catch (Exception ex) { }

			return null;
		}

		/// <summary>
		/// Keeps the first non-empty address returned. For example, "12 Main St\nTown" becomes "12
		/// Main St Town" before ToTrim, and the result is empty when the geocoder finds nothing.
		/// </summary>
		public async Task<string> GetAddress(Position position)
		{
			var geocoder = new Geocoder();

			string address = string.Empty;

			var possibleAddresses = await geocoder.GetAddressesForPositionAsync(position);

			foreach (var a in possibleAddresses)
			{
				if (!string.IsNullOrEmpty(address)) break;

				address += a;
			}

			return address.Replace("\n", " ").ToTrim();
		}

		public async Task FillEmpNo()
		{
			try
			{
				// The employee list is requested with a default EmpParam; any failure is shown as
				// an alert and leaves the picker unfilled.
				EmpParam prm = new EmpParam();

				EmpResponse response = await GetEmp(prm);

				ddlEmpNo.ItemsSource = response.Emps;
			}
			catch (Exception ex)
			{
				await DisplayAlert("Alert", ex.Message, "OK");
			}
		}

		/// <summary>
		/// Chooses the location source: first the server location matched to the connected Wi-Fi
		/// (when WifiLocation is set), then device GPS, then a grey placeholder with a message.
		/// </summary>
		public async Task BindMap()
		{


			try
			{
				if (WifiLocation)
				{
					// The SSID comes from the platform INetwork service, and null becomes empty.
					string ssid = DependencyService.Get<INetwork>().GetSSID() ?? string.Empty;

					// The server is queried even with an empty SSID, and the reply is checked
					// below.
					var response = await GetLocation(ssid);

					var location = response.Location;

					bool disabled = false;
					bool useDeviceLocation = false;

					// No SSID with WifiRestrict set means disabled; no SSID without it falls
					// through to GPS. With an SSID, the server's location is used only if its
					// WifiId equals the SSID exactly and both coordinates are present.
					if (string.IsNullOrEmpty(ssid))
					{
						if (WifiRestrict) { disabled = true; }
						else { useDeviceLocation = true; }
					}

					if (!useDeviceLocation)
					{
						if (location.WifiId != ssid) disabled = true;

						if (string.IsNullOrEmpty(location.Latitude) ||
							string.IsNullOrEmpty(location.Longitude)) disabled = true;

						if (!disabled)
						{
							// The server's location text, with newlines turned into spaces,
							// becomes both the pin address and the submitted Location.
							string address = location.Location.Replace("\n", " ").ToTrim();

							Position pos = new Xamarin.Forms.Maps.Position(location.Latitude.ToDouble(), location.Longitude.ToDouble());

							if (AppSetting.MapSupport)
							{

								MapSpan mapSpan = null;
								// Centres the view on the server coordinates with a 1-mile radius.
								mapSpan = MapSpan.FromCenterAndRadius(pos, Distance.FromMiles(1));

								Xamarin.Forms.Maps.Map newMap = new Map
								{
									IsShowingUser = true,
									HeightRequest = 1060,
									WidthRequest = 960,
									VerticalOptions = LayoutOptions.FillAndExpand,
									Margin = new Thickness(0, -350, 0, 0)
								};
								newMap.MoveToRegion(mapSpan);

								var pin = new Pin
								{
									Type = PinType.SavedPin,
									Position = pos,
									Label = "",
									Address = address
								};

								newMap.Pins.Clear();
								newMap.Pins.Add(pin);

								// Replaces the placeholder map that EnableLocation added.
								stackMap.Children.Clear();
								stackMap.Children.Add(newMap);
							}
							else
							{
								lblLocationEnabled.Text = "Your location has been detected." + Environment.NewLine + "Please proceed to submit";
								slLocationEnabled.IsVisible = true;
								imgLocationEnabled.IsVisible = true;

								stackMap.Children.Clear();
							}

							// These labels are what Submit sends, so they are set only when a
							// location was accepted.
							lblLatitude.Text = location.Latitude;
							lblLongitude.Text = location.Longitude;
							lblLocation.Text = address;
							lblSSID.Text = ssid;

							// The submit button is made visible only here and on the GPS success
							// path below.
							btnSubmit.IsVisible = true;
						}

						// Returns whenever an SSID was used, so a mismatched or incomplete Wi-Fi
						// location never falls back to GPS; the labels and button stay as they
						// were.
						return;
					}

				}

				// Reached when Wi-Fi lookup is off, or when there is no SSID and no restriction.
				if (IsGeolocationAvailable)
				{
					Position? position = await GetPosition();

					if (position != null)
					{
						Position pos = (Position)position;

						if (AppSetting.MapSupport)
						{

							MapSpan mapSpan = null;
							mapSpan = MapSpan.FromCenterAndRadius(pos, Distance.FromMiles(1));

							Xamarin.Forms.Maps.Map newMap = new Map
							{
								IsShowingUser = true,
								HeightRequest = 1060,
								WidthRequest = 960,
								VerticalOptions = LayoutOptions.FillAndExpand,
								Margin = new Thickness(0, -350, 0, 0)
							};
							newMap.MoveToRegion(mapSpan);

							// The pin takes lblLocation.Text before the reverse geocode below, so
							// on first load it holds whatever the label had then.
							var pin = new Pin
							{
								Type = PinType.SavedPin,
								Position = new Position(pos.Latitude, pos.Longitude),
								Label = "",
								Address = lblLocation.Text
							};

							newMap.Pins.Add(pin);

							stackMap.Children.Clear();
							stackMap.Children.Add(newMap);
						}
						else
						{
							lblLocationEnabled.Text = "Your location has been detected" + Environment.NewLine + "Please proceed to submit";
							slLocationEnabled.IsVisible = true;
							imgLocationEnabled.IsVisible = true;

							stackMap.Children.Clear();
						}


						lblLatitude.Text = pos.Latitude.ToString();
						lblLongitude.Text = pos.Longitude.ToString();

						// Reverse geocodes after the map is shown, and the address goes into the
						// label Submit reads.
						lblLocation.Text = await GetAddress(pos);

						btnSubmit.IsVisible = true;

						return;
					}

				}

				// Reached when no position was obtained; the grey stack is appended to stackMap
				// next to anything EnableLocation placed there.
				lblLocationEnabled.Text = "Location service need to be given permission and enabled to view current location.";
				slLocationEnabled.IsVisible = true;
				imgLocationEnabled.IsVisible = false;

				var newStack = new StackLayout
				{
					BackgroundColor = Color.LightGray,
					HeightRequest = 1060,
					WidthRequest = 960,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};

				stackMap.Children.Add(newStack);


			}
			catch (Exception ex)
			{
				await DisplayAlert("Alert", ex.Message, "OK");

			}
		}

		private async Task InitControls()
		{
			try
			{
				// Fetches the page configuration; every control and flag below depends on this
				// reply.
				var response = await GetPage();

				InitPicker(response, "JobNo", ddlJobNo, null, slJobNo);
				InitPicker(response, "ActivityNo", ddlActivityNo, null, slActivityNo);
				InitPicker(response, "TaskNo", ddlTaskNo, null, slTaskNo);

				// "1" and "2" both enable the Wi-Fi lookup; "2" also restricts to it.
				WifiLocation = response.Token["WifiLocation"] == "1" || response.Token["WifiLocation"] == "2";
				WifiRestrict = response.Token["WifiLocation"] == "2";
				InOutCamera = response.Token["InOutCamera"] == "1";
				OnSafeEntry = response.Token["SafeEntry"] == "1" || response.Token["SafeEntry"] == "2";
				SafeEntryValue = response.Token["SafeEntry"];

				tpTiming.Time = System.DateTime.Now.TimeOfDay;

				// Users with a role other than "emp" may edit the time and pick an employee, while
				// "emp" users submit their own number at the preset time.
				tpTiming.IsEnabled = BaseApp.SignIn.Current.Role != "emp";
				slEmpNo.IsVisible = BaseApp.SignIn.Current.Role != "emp";

				slEmpTemperature.IsVisible = BaseApp.SignIn.Current.Role == "emp" && OnSafeEntry;

				// The hid labels hold "1" for each control the server marks visible; SubCategory
				// is driven by a token instead of Controls.
				if (response.Controls["JobNo"] != null) hidJobNo.Text = response.Controls["JobNo"].Visible ? "1" : "";
				if (response.Token["SubCategory"] == "1") hidSubCategory.Text = "1";
				if (response.Controls["ActivityNo"] != null) hidActivityNo.Text = response.Controls["ActivityNo"].Visible ? "1" : "";
				if (response.Controls["TaskNo"] != null) hidTaskNo.Text = response.Controls["TaskNo"].Visible ? "1" : "";

				// In and Out are always offered; the lunch and break pairs are appended per token,
				// and their Values (e.g. "L_Out") are what Submit sends as InOut.
				ObservableCollection<OptionItem> ddlitems = new ObservableCollection<OptionItem>();
				OptionItem inn = new OptionItem();
				inn.Value = "In";
				inn.Text = "In";
				ddlitems.Add(inn);
				OptionItem outt = new OptionItem();
				outt.Value = "Out";
				outt.Text = "Out";
				ddlitems.Add(outt);

				if (response.Token["ImportMeal"] == "1")
				{
					OptionItem lunchOut = new OptionItem();
					lunchOut.Value = "L_Out";
					lunchOut.Text = "Lunch Out";
					ddlitems.Add(lunchOut);

					OptionItem lunchIn = new OptionItem();
					lunchIn.Value = "L_In";
					lunchIn.Text = "Lunch In";
					ddlitems.Add(lunchIn);
				}



				if (response.Token["ImportBreak1"] == "1")
				{
					OptionItem break1Out = new OptionItem();
					break1Out.Value = "B1_Out";
					break1Out.Text = "Break 1 Out";
					ddlitems.Add(break1Out);

					OptionItem break1In = new OptionItem();
					break1In.Value = "B1_In";
					break1In.Text = "Break 1 In";
					ddlitems.Add(break1In);
				}
				if (response.Token["ImportBreak2"] == "1")
				{
					OptionItem break2Out = new OptionItem();
					break2Out.Value = "B2_Out";
					break2Out.Text = "Break 2 Out";
					ddlitems.Add(break2Out);

					OptionItem break2In = new OptionItem();
					break2In.Value = "B2_In";
					break2In.Text = "Break 2 In";
					ddlitems.Add(break2In);
				}

				ddlInOut.ItemsSource = ddlitems;
				// Selects "In" by default, so the optional rows and temperature pickers follow
				// that choice.
				ddlInOut.SelectedIndex = 0;

				if (slEmpTemperature.IsVisible)
				{
					// The whole degrees 30–42 and a tenths digit 0–9 make up the temperature; for
					// example, 36 and 8 stand for 36.8.
					for (int i = 30; i <= 42; i++)
						ddlEmpTemp1.Items.Add(i.ToString());

					for (int i = 0; i <= 9; i++)
						ddlEmpTemp2.Items.Add(i.ToString());
				}

				ShowHideTemperatureControl(((OptionItem)ddlInOut.SelectedItem).Value);



			}
			catch (Exception e)
			{
				await DisplayAlert("Alert", e.Message, "OK");
			}
		}

		/// <summary>
		/// Acts only under SafeEntry "2" with the temperature row visible, showing the four
		/// temperature controls just for "In". Under "1", the row keeps its visibility for every
		/// choice.
		/// </summary>
		private void ShowHideTemperatureControl(string val)
		{
			var b = val.Equals("In");

			if (SafeEntryValue == "2")
			{
				if (slEmpTemperature.IsVisible)
				{
					imgTempUser.IsVisible = b;
					ddlEmpTemp1.IsVisible = b;
					lblTempDot.IsVisible = b;
					ddlEmpTemp2.IsVisible = b;
				}
			}


		}

		/// <summary>
		/// If geolocation is unavailable, it alerts about permission or an unsupported device,
		/// depending on the location permission. Otherwise it adds a map centred at (0,0) so
		/// stackMap holds a map before BindMap finds a real position.
		/// </summary>
		private async void EnableLocation()
		{
			if (!IsGeolocationAvailable)
			{
				var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

				if (permissionStatus != PermissionStatus.Granted) await DisplayAlert("Alert", $"{"Location service"} permission(s) are required.", "OK");
				else await DisplayAlert("Alert", "Device unsupported.", "OK");

				return;
			}

			Position pos = new Xamarin.Forms.Maps.Position(0, 0);

			MapSpan mapSpan = null;
			mapSpan = MapSpan.FromCenterAndRadius(pos, Distance.FromMiles(1));

			Xamarin.Forms.Maps.Map newMap = new Map
			{
				IsShowingUser = true,
				HeightRequest = 1060,
				WidthRequest = 960,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, -350, 0, 0)
			};
			newMap.MoveToRegion(mapSpan);

			var pin = new Pin
			{
				Type = PinType.SavedPin,
				Position = pos,
				Label = ""
			};

			newMap.Pins.Clear();
			newMap.Pins.Add(pin);

			stackMap.Children.Add(newMap);

		}

		/// <summary>
		/// Runs the checks in order, and the first one that fails shows its alert and stops before
		/// anything is built or sent.
		/// </summary>
		public async Task Submit()
		{
			if (ddlInOut.SelectedIndex < 0)
			{
				await DisplayAlert("Error", "Please select InOut.", "OK");
				return;
			}

			if (slEmpNo.IsVisible && ddlEmpNo.SelectedIndex < 0)
			{
				await DisplayAlert("Error", "Please select Employee.", "OK");
				return;
			}

			// Job, sub-category, activity and task are required only for "In", matching the rows
			// the In/Out handler shows.
			if (((OptionItem)ddlInOut.SelectedItem).Value.Equals("In"))
			{
				if (slJobNo.IsVisible && ddlJobNo.SelectedIndex < 0 && ((OptionItem)ddlInOut.SelectedItem).Value.Equals("In"))
				{
					await DisplayAlert("Error", "Please select Job No.", "OK");
					return;
				}

				if (slSubCategory.IsVisible && ddlSubCategory.SelectedIndex < 0 && ((OptionItem)ddlInOut.SelectedItem).Value.Equals("In"))
				{
					await DisplayAlert("Error", "Please select Sub Category.", "OK");
					return;
				}

				if (slActivityNo.IsVisible && ddlActivityNo.SelectedIndex < 0 && ((OptionItem)ddlInOut.SelectedItem).Value.Equals("In"))
				{
					await DisplayAlert("Error", "Please select Activity No.", "OK");
					return;
				}

				if (slTaskNo.IsVisible && ddlTaskNo.SelectedIndex < 0 && ((OptionItem)ddlInOut.SelectedItem).Value.Equals("In"))
				{
					await DisplayAlert("Error", "Please select Task No.", "OK");
					return;
				}
			}

			try
			{
				// The picked employee is used when the employee row is visible; otherwise the
				// signed-in employee number is used.
				string empNo = slEmpNo.IsVisible ? ((EmpItem)ddlEmpNo.SelectedItem).EmpNo : BaseApp.SignIn.EmpNo;

				// Date is today as yyyy-MM-dd, and Time is the picker's TimeSpan text, e.g.
				// "08:30:15.1234567" when left at its initial value. Each optional field is sent
				// empty unless its row is visible and its picker enabled. In Location, each run of
				// non-ASCII characters becomes one "?", so "Café Road" is sent as "Caf? Road".
				ScanItem scan = new ScanItem()
				{
					EmpNo = empNo,
					Date = (DateTime.Now.Date).ToString("yyyy-MM-dd"),
					Time = tpTiming.Time.ToString(),
					JobNo = slJobNo.IsVisible && ddlJobNo.IsEnabled ? ((OptionItem)ddlJobNo.SelectedItem).Value.ToString() : "",
					SubCategory = slSubCategory.IsVisible && ddlSubCategory.IsEnabled ? ((OptionItem)ddlSubCategory.SelectedItem).Value.ToString() : "",
					ActivityNo = slActivityNo.IsVisible && ddlActivityNo.IsEnabled ? ((OptionItem)ddlActivityNo.SelectedItem).Value.ToString() : "",
					TaskNo = slTaskNo.IsVisible && ddlTaskNo.IsEnabled ? ((OptionItem)ddlTaskNo.SelectedItem).Value.ToString() : "",
					InOut = ((OptionItem)ddlInOut.SelectedItem).Value.ToString(),
					Latitude = lblLatitude.Text,
					Longitude = lblLongitude.Text,
					Location = Regex.Replace(lblLocation.Text, @"[^\u0000-\u007F]+", "?"),
					WifiId = lblSSID.Text
				};

				if (OnSafeEntry)
				{
					// Each part is null when nothing is selected in its picker.
					scan.Temperature1 = ddlEmpTemp1.SelectedItem != null ? ddlEmpTemp1.SelectedItem.ToString().ToIntNull() : null;
					scan.Temperature2 = ddlEmpTemp2.SelectedItem != null ? ddlEmpTemp2.SelectedItem.ToString().ToIntNull() : null;
				}

				if (OnSafeEntry)
				{
					bool isTempNeeded = false;

					// A temperature is demanded only when the row is shown and either part is
					// missing.
					if (slEmpTemperature.IsVisible)
					{
						if (scan.Temperature1 == null || scan.Temperature2 == null)
						{
							isTempNeeded = true;
						}
					}

					// Under SafeEntry "2", only an "In" entry needs a temperature, as only "In"
					// shows the pickers.
					if (SafeEntryValue.Equals("2") && !scan.InOut.Equals("In"))
						isTempNeeded = false;

					if (isTempNeeded)
					{
						await DisplayAlert("Error", "Please input temperature.", "OK");
						return;
					}
				}


				var request = new ScanRequest()
				{
					AuthToken = BaseApp.AuthToken,
					Current = BaseApp.SignIn.Current,
					ScanItem = scan
				};

				//InOutCamera
				if (BaseApp.SignIn.Current.Role.Equals("emp") && InOutCamera)
				{
					// On the camera path, the request is handed over unsent and this page does
					// nothing more.
					await Navigation.PushAsync(new ScanCamera(request));
					return;
				}

				var response = await Scan(request);

				if (response.Result.Ok)
				{
					await DisplayAlert("Success", "Record submitted.", "OK");

					// Clears the visible optional pickers so the form is blank on return; clearing
					// the job picker raises its handler, which skips the reload at -1.
					if (slJobNo.IsVisible) ddlJobNo.SelectedIndex = -1;
					if (slSubCategory.IsVisible) ddlSubCategory.SelectedIndex = -1;
					if (slActivityNo.IsVisible) ddlActivityNo.SelectedIndex = -1;
					if (slTaskNo.IsVisible) ddlTaskNo.SelectedIndex = -1;

					await Navigation.PushAsync(new ViewJournal2(true));

				}
				else
				{
					// Shows the server's message when present, or a default text otherwise.
					await DisplayAlert("Alert", !string.IsNullOrEmpty(response.Result.Message) ? response.Result.Message : "Record saved failed.", "OK");
				}


			}
			catch (Exception e)
			{
				await DisplayAlert("Alert", e.Message, "OK");
			}

		}

		/// <summary>
		/// Posts the auth token and current sign-in to TimeSheetPage/GetClockIn and converts the
		/// JSON reply into a PageResponse.
		/// </summary>
		public async Task<PageResponse> GetPage()
		{
			BaseRequest request = new BaseRequest()
			{
				AuthToken = BaseApp.AuthToken,
				Current = BaseApp.SignIn.Current
			};

			string json = await BaseService.GetContent("TimeSheetPage", "GetClockIn", request);

			// Newtonsoft parses untyped JSON into a JObject, which ToObject then maps onto the
			// response type.
			dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
			PageResponse response = obj.ToObject<PageResponse>() as PageResponse;

			return response;
		}

		/// <summary>
		/// Asks Journal/GetLocation for the saved location tied to the given Wi-Fi id.
		/// </summary>
		public async Task<LocationResponse> GetLocation(string ssid)
		{
			LocationRequest request = new LocationRequest()
			{
				AuthToken = BaseApp.AuthToken,
				Current = BaseApp.SignIn.Current,
				LocationParam = new LocationParam()
				{

					Query =
					{
						WifiId = (ssid).ToTrim()
					}
				}
			};

			string json = await BaseService.GetContent("Journal", "GetLocation", request);

			dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
			LocationResponse response = obj.ToObject<LocationResponse>() as LocationResponse;

			return response;
		}

		/// <summary>
		/// The category passed in is the Value of the selected job, and the reply's subCategories
		/// map codes to display names.
		/// </summary>
		public async Task<SubCategoryResponse> GetSubCategory(string category)
		{
			SubCategoryRequest request = new SubCategoryRequest()
			{
				AuthToken = BaseApp.AuthToken,
				Current = BaseApp.SignIn.Current,
				Category = category
			};

			string json = await BaseService.GetContent("TimeSheetPage", "GetSubCategory", request);

			dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
			var response = obj.ToObject<SubCategoryResponse>();

			return response;
		}
	}
}
