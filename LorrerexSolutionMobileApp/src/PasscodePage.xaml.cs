/*
 * Drives a numeric keypad for three passcode flows: unlocking with the stored passcode, setting a
 * new one with a confirmation entry, and changing it after checking the old one. It can also offer
 * a fingerprint unlock when the page opens. Digit buttons append to one text box, which also shows
 * the current prompt as plain text. A fourth digit calls SubmitPasscode, which moves a step
 * counter through the chosen flow and writes results to AppSetting. It then closes the modal page,
 * or opens MainTab or SignIn.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Lorrerex.Solution.Mobile.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.App.CustomRenderer;

namespace Lorrerex.Solution.Mobile.App
	{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PasscodePage : BaseContentPage
		{
		public int Mode = AuthenType.Passcode; //Default=1 ,SetPasscode=2 ,ChangePasscode=3 ,TouchID=4
		public bool IsOnTouchID;
		/// <summary>
		/// These prompt strings also act as markers: delete, append and submit treat a text box
		/// value equal to any of them as no input.
		/// </summary>
		private List<string> _showText = new List<string> { "Enter Passcode" };
		private List<string> _setPasscodePrompts = new List<string> { "Enter New Passcode", "Re-enter Passcode" };
		private List<string> _changePasscodePrompts = new List<string> { "Enter Old Passcode", "Enter New Passcode", "Re-enter Passcode" };
		/// <summary>
		/// Prompt put back into the text box when deleting empties it. InitControls and
		/// SubmitPasscode set it for each step.
		/// </summary>
		private string _currentLable = "";
		private string _previousEnteredCode = "";
		/// <summary>
		/// Step within the Set or Change flow. It starts at 0 and goes up by one per accepted step,
		/// and it is never reset on this page.
		/// </summary>
		private int _reEnterCount;

		public PasscodePage ( int _mode = AuthenType.Passcode , bool _isOnTouchID = false )
			{
			// Controls must exist and Mode must be set before InitControls, which reads both.
			// InitControls is async void, so the constructor returns before any fingerprint prompt
			// ends.
			InitializeComponent ();
			Mode = _mode;
			IsOnTouchID = _isOnTouchID;
			InitControls ();
			}

		private void btnOne_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "1" );
			}

		private void btnTwo_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "2" );
			}

		private void btnThree_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "3" );
			}

		private void btnFour_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "4" );
			}

		private void btnFive_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "5" );
			}

		private void btnSix_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "6" );
			}

		private void btnSeven_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "7" );
			}

		private void btnEight_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "8" );
			}

		private void btnNine_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "9" );
			}

		private void btnZero_Clicked ( object sender , EventArgs e )
			{
			AddPassCodeValue ( "0" );
			}

		private void btnOk_Clicked ( object sender , EventArgs e )
			{
			SubmitPasscode ();
			}

		private async void btnCancel_Clicked ( object sender , EventArgs e )
			{
			// Leaving the set flow clears the passcode flag, and also the fingerprint flag when
			// the page was opened with fingerprint on. Leaving unlock clears the token and
			// replaces the whole page stack with SignIn.
			if ( Mode == PasscodeMode.Set )
				{
				if ( IsOnTouchID )
					AppSetting.TouchIdAuth = "";
				AppSetting.PassCodeAuth = "";
				await Navigation.PopModalAsync ();
				}
			else if ( Mode == PasscodeMode.Change )
				{
				await Navigation.PopModalAsync ();
				}
			else
				{
				AppSetting.AuthToken = "";
				Application.Current.MainPage = new SignIn ();
				}
			}

		private void btnDelete_Clicked ( object sender , EventArgs e )
			{
			//remove leter from textbox
			if ( !_showText.Contains ( txtValue.Text.Trim () ) && !_changePasscodePrompts.Contains ( txtValue.Text.Trim () ) && !_setPasscodePrompts.Contains ( txtValue.Text.Trim () ) && !String.IsNullOrEmpty ( txtValue.Text.Trim () ) )
				if ( txtValue.Text.Trim ().Length == 1 )
					txtValue.Text = "";
				else
					txtValue.Text = txtValue.Text.Trim ().Substring ( 0 , txtValue.Text.Trim ().Length - 1 );
			// Deleting the last digit, as "1" to "", shows the current prompt again as plain text.
			// While a prompt is shown, nothing is removed.
			if ( txtValue.Text.Trim ().Equals ( "" ) )
				{
				txtValue.Text = _currentLable;
				txtValue.IsPassword = false;
				}
			}

		public void AddPassCodeValue ( string value )
			{
			lblMessage.Text = "";
			//check if it si default lebal just clear this fird
			if ( _showText.Contains ( txtValue.Text.Trim () ) || _changePasscodePrompts.Contains ( txtValue.Text.Trim () ) || _setPasscodePrompts.Contains ( txtValue.Text.Trim () ) )
				txtValue.Text = "";
			txtValue.IsPassword = true;

			txtValue.Text = txtValue.Text + value;
			// Entry submits on its own at four characters: "123" plus "4" submits "1234". The OK
			// button can submit a shorter entry.
			if ( txtValue.Text.Trim ().Length >= 4 )
				SubmitPasscode ();
			}

		private async void SubmitPasscode ()
			{
			//if empty show error message
			if ( String.IsNullOrEmpty ( txtValue.Text.Trim () ) || _changePasscodePrompts.Contains ( txtValue.Text.Trim () ) || _showText.Contains ( txtValue.Text.Trim () ) || _setPasscodePrompts.Contains ( txtValue.Text.Trim () ) )
				{
				lblMessage.Text = "Please enter passcode.";
				}
			else
				{
				//if it is from set passcode
				if (Mode == PasscodeMode.Set)
					{
					//firstly re-enter passcode
					if ( _reEnterCount == 0 )
						{
						//save entered code
						_previousEnteredCode = txtValue.Text.Trim ();
						// The first entry is kept and the prompt changes to re-enter. After a
						// mismatch the count stays at 1, so the next entry is checked against the
						// same first code.
						_reEnterCount++;
						_currentLable = _setPasscodePrompts[1];
						txtValue.Text = _currentLable;
						txtValue.IsPassword = false;
						}
					else if ( _previousEnteredCode == txtValue.Text.Trim () )
						{
						AppSetting.PassCodeAuth = "1";
						AppSetting.Passcode = txtValue.Text.Trim ();
						//clear all temporary login setting
						AppSetting.SkipAuth = "";
						AppSetting.AuthResult = "";
						AppSetting.TouchIdAuth = IsOnTouchID ? "1" : "";
						AppSetting.PassCodeAuth = "1";
						await Navigation.PopModalAsync ();
						}
					else
						{
						txtValue.Text = "";
						lblMessage.Text = "Wrong passcode.";
						}
					}
				//if it is from change passcode
				else if (Mode == PasscodeMode.Change)
					{
					//firstly check old passcode
					if ( _reEnterCount == 0 )
						{
						// Step 0 must match the stored passcode, step 1 keeps the new code, and
						// step 2 must equal it before it is saved.
						if ( AppSetting.Passcode == txtValue.Text.Trim () )
							{
							_reEnterCount++;
							_currentLable = _changePasscodePrompts[1];
							txtValue.Text = _currentLable;
							txtValue.IsPassword = false;
							}
						else
							{
							txtValue.Text = "";
							lblMessage.Text = "Wrong passcode.";
							}
						}
					else if ( _reEnterCount == 1 )
						{
						//save entered code
						_previousEnteredCode = txtValue.Text.Trim ();
						_reEnterCount++;
						_currentLable = _changePasscodePrompts[2];
						txtValue.Text = _currentLable;
						txtValue.IsPassword = false;
						}
					else if ( _previousEnteredCode == txtValue.Text.Trim () )
						{
						AppSetting.PassCodeAuth = "1";
						AppSetting.Passcode = txtValue.Text.Trim ();
						await Navigation.PopModalAsync ();
						}
					else
						{
						txtValue.Text = "";
						lblMessage.Text = "Wrong passcode.";
						}
					}
				else
					{
					//default mode
					//if entered is correct then move on
					if ( AppSetting.Passcode == txtValue.Text.Trim () )
						{
						AppSetting.PasscodeAttemptCount = 0;
						NavigateToMainTab ();
						}
					else
						{
						//attempts count only while the sign-out after failed attempts is on
						if ( AppSetting.PasscodeAttempt == "1" )
							AppSetting.PasscodeAttemptCount++;
						// With counting on, four misses leave the count at 4 and the fifth makes
						// it 5, which signs the user out. With counting off the count keeps its
						// value.
						if ( AppSetting.PasscodeAttemptCount == 5 )
							{
							lblMessage.Text = "Wrong passcode attempt 5 times. Please relogin to App.";
							//start the next lock afresh, also after a failed fingerprint
							AppSetting.PasscodeAttemptCount = 0;
							AppSetting.SkipAuth = "";
							AppSetting.AuthToken = "";
							Application.Current.MainPage = new SignIn ();
							}
						else
							{
							txtValue.Text = "";
							lblMessage.Text = "Wrong passcode.";
							}
						}
					}
				}
			}

		private async void NavigateToMainTab ()
			{
			// AuthResult "1" marks a passed check. InitControls clears it each time the page is
			// built.
			AppSetting.AuthResult = "1";
			await Navigation.PushModalAsync ( new MainTab () );
			}

		private async void InitControls ()
			{
			AppSetting.AuthResult = "";
			//for repasscode system
			if ( Mode == PasscodeMode.Set )
				_currentLable = _setPasscodePrompts[0];
			//for change passcode
			else if ( Mode == PasscodeMode.Change )
				_currentLable = _changePasscodePrompts[0];
			//for touchid
			else if ( Mode == AuthenType.TouchID )
				{
				// SkipAuth stays raised while the fingerprint prompt runs and is cleared again
				// only if the prompt throws. Item1 of the result is the pass flag. A failed scan
				// leaves the page open with no prompt label, because this branch never sets
				// _currentLable.
				AppSetting.SkipAuth = "1";
				AppSetting.AuthResult = "";
				try
					{
					bool isBioPassed = ( await new FingerPrint ().Authenticate () ).Item1;
					//short delay before moving on after the fingerprint prompt
					await Task.Delay ( 1000 );
					if ( isBioPassed )
						{
						NavigateToMainTab ();
						}
					}
				catch ( Exception )
					{
					AppSetting.SkipAuth = "";
					}
				}
			//for login screen
			else
				{
				AppSetting.SkipAuth = "";
				_currentLable = _showText[0];
				}
			}
		}
	}
