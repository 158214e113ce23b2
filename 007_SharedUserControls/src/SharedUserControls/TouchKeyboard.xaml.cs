/*
 * Provides a modal on-screen keyboard window for editing one text value, with validation on close
 * and an optional panel for dividing output channels among bus types. Callers get the single
 * shared window from GetTouchKeyboard. It closes any loaded earlier window, builds a new one, sets
 * the static length limit and validation pattern, picks a keyboard layout and centres the window
 * on the chosen screen. Callers then call ShowKbd, which blurs the parent and blocks in
 * ShowDialog. On-screen and physical keys edit KeyboardText at the caret, and Enter, OK, Next,
 * Last, Cancel or Escape end in CloseKeyboard, which sets Result, validates or restores the text
 * and hides the window. The static helpers and the bus-panel handlers work through the static
 * instance field, so they assume the most recent window is the one on screen.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using System.Windows.Media;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

#endregion 

namespace SharedUserControls
{
	/// <summary>
	/// Interaction logic for TouchKeyboard.xaml
	/// </summary>
	public partial class TouchKeyboard : Window
	{
		/// <summary>
		/// Title shown when GetTouchKeyboard receives a null or empty screen title.
		/// </summary>
		const string STR_NEWVALUE= "N e w   V a l u e";

		/// <summary>
		/// Flag values for the dwFlags argument of keybd_event; CapsChck_Click combines the
		/// extended-key and key-up flags to send a key release.
		/// </summary>
		const int KEYEVENTF_EXTENDEDKEY = 1;
		const int KEYEVENTF_KEYDOWN = 0;
		const int KEYEVENTF_KEYUP = 2;

		//This is a general Regular Expresion that will filter all possible universal variations of alphanumeric text
		private const string DEFAULT_VALIDATION_REGEPX = @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$";
		/// <summary>
		/// Default for the static MaxFieldLength; CloseKeyboard cuts the final text to that many
		/// characters, even though up to MAX_CHARS_TEXTBOX characters can be typed.
		/// </summary>
		private const int DEFAULT_MAX_LEN = 20;

		/// <summary>
		/// Hard limit on typing: LetterClick ignores keys once the box holds this many characters,
		/// and GetTouchKeyboard also sets it as the TextBox MaxLength.
		/// </summary>
		private const int MAX_CHARS_TEXTBOX = 128;
		
		/// <summary>
		/// Counts constructed windows for the log line only; nothing here decrements it.
		/// </summary>
		private static int _InstanceCount;
		/// <summary>
		/// The single current window; GetTouchKeyboard replaces it on every call, and the static
		/// helpers and bus handlers all read it.
		/// </summary>
		private static TouchKeyboard instance = null;

		/// <summary>
		/// Text the box held when GetTouchKeyboard finished; CloseKeyboard puts it back when a
		/// rejected result still passes validation.
		/// </summary>
		private string inputField;
		/// <summary>
		/// Window blurred by ShowKbd; each exit path shown here clears its Effect so the blur does
		/// not outlive the keyboard.
		/// </summary>
		private Window _Parent;
		
 		/// <summary>
 		/// Bus counts edited by the new-project panel; Slider_ValueChanged keeps fx + groups +
 		/// matrices within MaxOutputChannels and derives NumberOfAuxs as the remainder.
 		/// </summary>
 		public int NumberOfFxs { get; set; }
		public int NumberOfAuxs { get; set; }
		public int NumberOfgroups { get; set; }
		public int NumberOfMatrixs { get; set; }
		/// <summary>
		/// Set to 0 when the panel opens or CurrentSetup is chosen, 1 by RestoreDefault, and 2 by
		/// any bus selection or any slider change on fx, groups or matrices.
		/// </summary>
		public int DefaultCode { get; set; }
		/// <summary>
		/// Get and Set the hide behaviour
		/// sets: close=True/show=False
		/// </summary>
		public bool CloseWhenHidden { get; set; }

        /// <summary>
        ///  TextResult
        /// </summary>
        public bool Result { get; private set; }

		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get { return KeyboardText.Text; }
			set { KeyboardText.Text = value; }
		}

		/// <summary>
		/// Set by the arrow buttons before closing so the caller can tell which arrow ended the
		/// edit; OK accepts with neither flag set.
		/// </summary>
		public bool Next { get; set; }

		public bool Last { get; set; }
		
		// Added to reset the Audio
        public bool AudioReset { get; set; }
        
        /// <summary>
        /// At most one of these is true at a time; it tells Slider_ValueChanged which count the
        /// slider is editing.
        /// </summary>
        private bool SelNumberOfFxs = false;
		private bool SelNumberOfAuxs= false;
		private bool SelNumberOfgroups= false;
		private bool SelNumberOfMatrixs = false;
		private bool SelDefaults = false;


        /// <summary>
        /// Static so CloseKeyboard reads whatever the last GetTouchKeyboard call set; the
        /// constructor resets both to the defaults, which is why GetTouchKeyboard assigns them only
        /// after creating the window.
        /// </summary>
        internal static string FieldValidationRegExp { get; private set; }
        internal static int MaxFieldLength { get; private set; }

		/// <summary>
		/// Private so windows come only from GetTouchKeyboard. It starts with the arrow buttons
		/// collapsed and the close button at the wider margin, matching ShowArrows = false.
		/// </summary>
		private  TouchKeyboard()
		{
			System.Threading.Interlocked.Increment(ref _InstanceCount);
			Logger.Write(string.Format("Creating Keyboard Instance: {0}", _InstanceCount));
			InitializeComponent();
			
			MaxFieldLength = DEFAULT_MAX_LEN;
			FieldValidationRegExp = DEFAULT_VALIDATION_REGEPX;
            Next = false;
			Last = false;

			NextBtn.Visibility = Visibility.Collapsed;
			LastBtn.Visibility = Visibility.Collapsed;

			LastBtn.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
			NextBtn.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;

			CloseBtn.Margin = new Thickness(120, 0, 0, 0);
		}

		/// <summary>
		/// Serialises GetTouchKeyboard so two callers cannot replace instance at the same time.
		/// </summary>
		static readonly object lockIt = new object();
				
		/// <summary>
		/// Copies the four bus counts to their labels on the current window; call it after any
		/// count changes, since the labels are only updated here.
		/// </summary>
		static void UpdateBusData()
		{
			instance.NumberOfFxsText.Content = instance.NumberOfFxs.ToString();
			instance.NumberOfAuxsText.Content = instance.NumberOfAuxs.ToString();
			instance.NumberOfgroupsText.Content = instance.NumberOfgroups.ToString();
			instance.NumberOfMatrixsText.Content = instance.NumberOfMatrixs.ToString();
		}

		/// <summary>
		/// show/hide the arrows in the input field
		/// </summary>
		public bool ShowArrows
		{
			get { return _ShowArrows; }
			set
			{
				_ShowArrows = value;
				// Showing the arrows pulls the close button in to a margin of 10 to make room;
				// hiding them restores the 120 margin the constructor uses.
				if (_ShowArrows)
				{
					NextBtn.Visibility = Visibility.Visible;
					LastBtn.Visibility = Visibility.Visible;
					CloseBtn.Margin = new Thickness(10, 0, 0, 0);
				}
				else
				{
					NextBtn.Visibility = Visibility.Collapsed;
					LastBtn.Visibility = Visibility.Collapsed;
					CloseBtn.Margin = new Thickness(120, 0, 0, 0);
				}
			}
		}
        private bool _ShowArrows = false;

        /// <summary>
        /// Builds a fresh window on each call, closing a still-loaded earlier one first. A
        /// non-default regex argument replaces the default pattern, and AllowBlankString goes into
        /// a static field that CloseKeyboard reads. Any error is logged and whatever instance holds
        /// is still returned.
        /// </summary>
        public static TouchKeyboard GetTouchKeyboard(int screenNumber, string screenTitle, string textBoxValue = "", int maxTextLength = DEFAULT_MAX_LEN, string ValidationRegExp = DEFAULT_VALIDATION_REGEPX ,string RenamedObject = "" , bool AllowBlankString = false)
		{
			lock (lockIt)
			{
				// Static, so this rule applies to whichever window closes next.
				LocalAllowBlankString = AllowBlankString;
				try
				{
					if (instance == null || !instance.IsLoaded)
					{
						instance = null;
						instance = new TouchKeyboard();
					}
					else
					{
						instance.Close();
						instance = null;
						instance = new TouchKeyboard();
					}

					MaxFieldLength = maxTextLength;
					// Both branches end with the caller's pattern in effect, since the else branch
					// assigns the default only when that is what was passed.
					if (ValidationRegExp != DEFAULT_VALIDATION_REGEPX)
					{
						FieldValidationRegExp = ValidationRegExp;
					}
					else
					{
						FieldValidationRegExp = DEFAULT_VALIDATION_REGEPX;
					}
					
					//This is needed to display the current language
					instance.TypeOfLanguage = System.Threading.Thread.CurrentThread.CurrentCulture;
					// The InputLanguageChanged handler below refreshes both fields again.
					instance.CurrentInputLang = System.Windows.Input.InputLanguageManager.Current.CurrentInputLanguage;

					instance.CloseWhenHidden = false;

					// The installed input languages decide whether the language button appears. It
					// is hidden when only one is installed, or when exactly two are installed and
					// they are en-US and en-GB, which both show the same flag; any other set shows
					// it.
					System.Collections.IEnumerable iel = System.Windows.Input.InputLanguageManager.Current.AvailableInputLanguages;
					List<CultureInfo> CI = new List<CultureInfo>();
					foreach (System.Globalization.CultureInfo cii in iel)
					{
						CultureInfo info = (System.Globalization.CultureInfo)cii;
						CI.Add(info);
					}

					if(CI.Count == 1)
					{
						instance.KeyBoardButton.Visibility = Visibility.Hidden;
					}
					else if (CI.Count == 2)
					{
						if (CI[0].CompareInfo == instance.US_CultInfo.CompareInfo || CI[1].CompareInfo == instance.US_CultInfo.CompareInfo)
						{
							if ((CI[0].CompareInfo == instance.GB_CultInfo.CompareInfo || CI[1].CompareInfo == instance.GB_CultInfo.CompareInfo))
							{
								instance.KeyBoardButton.Visibility = Visibility.Hidden;
							}
							else
							{
								
								instance.KeyBoardButton.Visibility = Visibility.Visible;
							}
						}
						else
						{
							instance.KeyBoardButton.Visibility = Visibility.Visible;
						}
					}
					else
					{
						instance.KeyBoardButton.Visibility = Visibility.Visible;
					}
					// runOnce is static, so only the first window ever created subscribes. The
					// handler reads the static instance, so later windows still get flag updates,
					// and any exception from the flag update is discarded.
					if(!runOnce)
					{
						runOnce = true;
						System.Windows.Input.InputLanguageManager.Current.InputLanguageChanged += new System.Windows.Input.InputLanguageEventHandler((object sender, InputLanguageEventArgs e) =>
							{
								var newCulture = e.NewLanguage;
								
								instance.TypeOfLanguage = System.Threading.Thread.CurrentThread.CurrentCulture;
								instance.CurrentInputLang = System.Windows.Input.InputLanguageManager.Current.CurrentInputLanguage;						
								try
								{
									ChangeLanguageToCultureExtracted(newCulture);
								}
								catch(Exception)
								{
								}
							});
					}

					// An empty title falls back to STR_NEWVALUE; a null textBoxValue becomes
					// empty.
					instance.KeyboardTitle.Content = string.IsNullOrEmpty(screenTitle) ? STR_NEWVALUE : screenTitle;
					instance.KeyboardText.Text = string.IsNullOrEmpty(textBoxValue) ? string.Empty : textBoxValue;
					
					// Shift starts checked so the first typed letter comes out upper case.
					instance.ShiftChck.IsChecked = true;
					instance.NewKeyboard.Visibility = Visibility.Visible;
					instance.OldKeyboard.Visibility = Visibility.Collapsed;

					// Applies the flag and keyboard layout for the thread's current culture, not
					// for the current input language.
					CultureInfo newCulture1 = System.Threading.Thread.CurrentThread.CurrentCulture;
					instance.ChangeLanguageToCulture(newCulture1);

                    

                    // Only this exact title shows the bus-creation panel. It opens with every
                    // output channel given to auxes and the current-setup choice highlighted,
                    // while no slider selection flag is set yet.
                    if (screenTitle == "N E W   P R O J E C T")
					{
						instance.Bus_Creation_Controls.Visibility = Visibility.Visible;
						instance.NumberOfFxs = 0;
						instance.NumberOfAuxs = Galritra.Objects.BaseObject.MaxOutputChannels;
						instance.NumberOfgroups = 0;
						instance.NumberOfMatrixs = 0;
						instance.DefaultCode = 0;

						instance.NumberOfFxsText.BorderBrush = System.Windows.Media.Brushes.Black;
						instance.NumberOfAuxsText.BorderBrush = System.Windows.Media.Brushes.Black;
						instance.NumberOfgroupsText.BorderBrush = System.Windows.Media.Brushes.Black;
						instance.NumberOfMatrixsText.BorderBrush = System.Windows.Media.Brushes.Black;
						instance.RestoreDefaultText.BorderBrush = System.Windows.Media.Brushes.Black;
						instance.CurrentSetupText.BorderBrush = System.Windows.Media.Brushes.Yellow;

						UpdateBusData();
					}
					else
					{
						instance.Bus_Creation_Controls.Visibility = Visibility.Collapsed;
					}

					// Set the max textbox value
					MaxFieldLength = maxTextLength;
					// The box itself accepts up to 128 characters; the smaller MaxFieldLength is
					// applied only when CloseKeyboard runs.
					instance.KeyboardText.MaxLength = MAX_CHARS_TEXTBOX;
					// The caret goes to the end, then any existing text is selected, so typing on
					// a physical keyboard replaces it.
					instance.SetFocusToEndOfText();
					// select text inside the field
					if (instance.KeyboardText.Text.Length > 0) instance.KeyboardText.SelectAll();
					// Position in the middle of the specified screen
					instance.Left = ScreenData.X(screenNumber) + (ScreenData.W(screenNumber) / 2 - instance.Width / 2);
					// Centres the window: for example X = 0, W = 1920 and Width = 800 give Left =
					// 0 + 960 − 400 = 560; Top is worked out the same way from Y, H and Height.
					instance.Top = ScreenData.Y(screenNumber) + (ScreenData.H(screenNumber) / 2 - instance.Height / 2);
					instance.Topmost = true;
					// Snapshot used by CloseKeyboard to undo edits on cancel.
					instance.inputField = instance.KeyboardText.Text;
				}
				catch (Exception ex)
				{
					// Removes any blur left on the parent before logging.
					if (instance._Parent != null) instance._Parent.Effect = null;
					Logger.Write(string.Format("UNEXPECTED ERROR - Keyboard failed to create"));
					Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
				}
				return instance;
			}
        }

		/// <summary>
		/// Created by ShowKbd for each showing and dropped when the dialog returns.
		/// </summary>
		private DispatcherTimer _KeyboardVisibilityTimer = null;
		
		/// <summary>
		/// Reference cultures; the language code matches each candidate against these by comparing
		/// CompareInfo.
		/// </summary>
		System.Globalization.CultureInfo GB_CultInfo = new System.Globalization.CultureInfo("en-GB");
		System.Globalization.CultureInfo CHS_CultInfo = new System.Globalization.CultureInfo("zh-CHS");
		System.Globalization.CultureInfo RU_CultInfo = new System.Globalization.CultureInfo("ru-RU");
		System.Globalization.CultureInfo Cn_CultInfo = new System.Globalization.CultureInfo("zH-CN");
		System.Globalization.CultureInfo US_CultInfo = new System.Globalization.CultureInfo("en-US");
		System.Globalization.CultureInfo ES_CultInfo = new System.Globalization.CultureInfo("es-ES");
		System.Globalization.CultureInfo FR_CultInfo = new System.Globalization.CultureInfo("fr-FR");
		System.Globalization.CultureInfo PB_CultInfo = new System.Globalization.CultureInfo("pt-BR");
		System.Globalization.CultureInfo DE_CultInfo = new System.Globalization.CultureInfo("de-DE");
		System.Globalization.CultureInfo DK_CultInfo = new System.Globalization.CultureInfo("da-DK");
		System.Globalization.CultureInfo TH_CultInfo = new System.Globalization.CultureInfo("th-TH");
		
		/// <summary>
		/// Both are overwritten by GetTouchKeyboard and by the language-changed handler.
		/// </summary>
		System.Globalization.CultureInfo TypeOfLanguage = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
		System.Globalization.CultureInfo CurrentInputLang = System.Windows.Input.InputLanguageManager.Current.CurrentInputLanguage;		
		
		/// <summary>
		/// The CLR wrappers read and write ButtonText and FlagImage directly instead of calling
		/// GetValue and SetValue, so setting them in code changes the element without storing a
		/// value in the registered property.
		/// </summary>
		public static readonly DependencyProperty ChangeLanguageTextProperty = DependencyProperty.Register("ChangeLanguageText", typeof(string), typeof(TouchKeyboard));
		public string ChangeLanguageText
		{
			get { return ButtonText.Text; }
			set { ButtonText.Text = (string)value; }
		}
		public static readonly DependencyProperty ChangeFlagImageProperty = DependencyProperty.Register("ChangeFlagImage", typeof(System.Windows.Media.ImageBrush), typeof(TouchKeyboard));
		public System.Windows.Media.ImageBrush ChangeFlagImage
		{
			get { return (System.Windows.Media.ImageBrush)FlagImage.Background; }
			set { FlagImage.Background = (System.Windows.Media.Brush)value; }
		}
				
		/// <summary>
		/// Static so the language-changed handler can call it; it sets the flag on the current
		/// window by matching CompareInfo against the reference cultures. en-US and en-GB share one
		/// image, the two Chinese cultures share another, and any unmatched culture gets the
		/// JollyRogerFlag resource.
		/// </summary>
		private static void ChangeLanguageToCultureExtracted(CultureInfo newCi)
		{
			if (newCi.CompareInfo == instance.GB_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["EnglandFlag"] };
			}
			else if (newCi.CompareInfo == instance.Cn_CultInfo.CompareInfo || newCi.CompareInfo == instance.CHS_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["ChinaFlag"] };
			}
			else if (newCi.CompareInfo == instance.RU_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["RussianFlag"] };
			}
			else if (newCi.CompareInfo == instance.US_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["EnglandFlag"] };
			}
			else if (newCi.CompareInfo == instance.FR_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["FranceFlag"] };
			}
			else if (newCi.CompareInfo == instance.ES_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["SpainFlag"] };
			}
			else if (newCi.CompareInfo == instance.PB_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["BrazilFlag"] };
			}
			else if (newCi.CompareInfo == instance.DE_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["GermanFlag"] };
			}
			else if (newCi.CompareInfo == instance.DK_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["DanishFlag"] };
			}
			else if (newCi.CompareInfo == instance.TH_CultInfo.CompareInfo)
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["ThaiFlag"] };
			}
			else
			{
				instance.ChangeFlagImage = new System.Windows.Media.ImageBrush() { ImageSource = (System.Windows.Media.ImageSource)instance.Langauge.Resources["JollyRogerFlag"] };
			}
		}


		/// <summary>
		/// keybd_event synthesises a key press or release at the system level, as if it came from
		/// the physical keyboard.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="keybd_event")]
		static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

		/// <summary>
		/// Switches the active keyboard layout to the given handle; every call here passes 0 for
		/// flags.
		/// </summary>
		[DllImport("user32", EntryPoint="ActivateKeyboardLayout")]
		public static extern int ActivateKeyboardLayout(int HKL, int flags);

		/// <summary>
		/// Updates the flag first, then activates a layout for the culture; the Danish branch
		/// passes the culture's LCID instead of a literal, and any unlisted culture falls back to
		/// the UK layout.
		/// </summary>
		private void ChangeLanguageToCulture(CultureInfo newCi)
		{
			int v;

			ChangeLanguageToCultureExtracted(newCi);
			
			if (newCi.CompareInfo == Cn_CultInfo.CompareInfo || newCi.CompareInfo == CHS_CultInfo.CompareInfo)
			{
			   v = ActivateKeyboardLayout(0x00000004,0); //Chinese
			}
			else if(newCi.CompareInfo == RU_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x00000419,0); //Russian
			}
			else if (newCi.CompareInfo == US_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x00000409, 0); //US
			}
			else if (newCi.CompareInfo == GB_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x00000809, 0); //UK
			}
			else if (newCi.CompareInfo == ES_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x00000c0a, 0); //Euro Spanish
			}
			else if (newCi.CompareInfo == PB_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x00000416, 0); //Portg
			}
			else if (newCi.CompareInfo == FR_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x0000080c, 0); //French
			}
			else if (newCi.CompareInfo == DE_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x00000c07, 0); //German
			}
			else if (newCi.CompareInfo == TH_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(0x0000041e, 0); //Thai
			}
			else if (newCi.CompareInfo == DK_CultInfo.CompareInfo)
			{
				v = ActivateKeyboardLayout(DK_CultInfo.LCID, 0); //Danish
			}
			else
			{
				v = ActivateKeyboardLayout(0x00000809, 0); //Default to UK
			}
		}
		
		 /// <summary>
		 /// Blocks until the dialog ends. Meanwhile a one-second timer runs and the parent is
		 /// blurred with radius 10; after ShowDialog returns, the blur is cleared and the timer's
		 /// handler detached. On an exception the blur is still cleared and the error is only
		 /// logged.
		 /// </summary>
		 public void ShowKbd(Window parent)
		{
			try
			{
				if (_KeyboardVisibilityTimer == null) _KeyboardVisibilityTimer = new DispatcherTimer();
				// The timer is dropped on exit and recreated on the next call, so this adds one
				// handler per showing.
				_KeyboardVisibilityTimer.Tick += CheckKeyboardVisibility_Clock;
				_KeyboardVisibilityTimer.Interval = new TimeSpan(0, 0, 1);
				_KeyboardVisibilityTimer.Start();

				_Parent = parent;
				if (_Parent != null) _Parent.Effect = new System.Windows.Media.Effects.BlurEffect { Radius = 10 };

				this.ShowDialog();
				
				if (_Parent != null) _Parent.Effect = null;
				_KeyboardVisibilityTimer.Tick -= CheckKeyboardVisibility_Clock;
				_KeyboardVisibilityTimer = null;
			}
			catch (Exception ex)
			{
				if (_Parent != null) _Parent.Effect = null;
				Logger.Write(string.Format("UNEXPECTED ERROR - Keyboard failed to display"));
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
			}
		}

		private void BcspBtn_Click(object sender, RoutedEventArgs e)
		{
			HandleBackspace();
		}

		private void CancelBtn_Click(object sender, RoutedEventArgs e)
		{
			CloseKeyboard(false);
		}

		/// <summary>
		/// Sends a press and then a release of the key given by these codes through keybd_event,
		/// both with the extended-key flag, so the toggle happens at the system level rather than
		/// as an edit in the box.
		/// </summary>
		private void CapsChck_Click(object sender, RoutedEventArgs e)
		{
			keybd_event(0x14, 0x45, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);
			keybd_event(0x14, 0x45, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, UIntPtr.Zero);
		}


		/// <summary>
		/// Decides the final Result and text, then hides the window rather than closing it. With
		/// the default pattern the text must start with a letter that is not among the characters
		/// excluded by its lookaheads. After that it may hold only letters, digits, whitespace,
		/// hyphens, periods and parentheses, so an empty string never matches. Example: 'Mix 2'
		/// passes, so Enter keeps it; '2Mix' fails, so the text is cleared and Result becomes
		/// false.
		/// </summary>
		public void CloseKeyboard(bool result)
		{
			Result = result;

			// allow blank strings to be due, this is for fields like MIDI Name which are reset programatically with blank strings
			if (!LocalAllowBlankString)
			{
				// Only Good strings allowed
				if (Text.Length < 1 || !Regex.IsMatch(Text, FieldValidationRegExp))
				{
					// Without blank permission, an empty text or one that fails the pattern turns
					// an accepted close into a rejected one.
					Result = false;
				}
			}
			else
			{
				// Blank or good strings allowed
				if (Text.Length != 0)
				{
					// containes characters! but not before and after, so continue
					if (!Regex.IsMatch(Text, FieldValidationRegExp))
					{
						// With blank permission only non-empty text is checked; empty text keeps
						// the Result the caller passed.
						Result = false;
					}
				}
				else
				{
					// Blank is ok
					Text = "";
				}
			}

			// Only allow if the field matched the validation, otherwise reset
			if (!Result)

				if (Regex.IsMatch(Text, FieldValidationRegExp))
				{
					// Cancel, restore original input field values
					Text = inputField;
				}
				else
				{
					// A rejected close whose text fails the pattern clears the box instead of
					// restoring inputField; with the default pattern this includes cancelling from
					// an empty box.
					Text = "";
					Result = false;
				}
				
                    
            // Never allow strings longer than max field length length
            if (Text.Length > MaxFieldLength) Text = Text.Substring(0, MaxFieldLength);

			// The length cut just above runs after validation, so accepted text is shortened, e.g.
			// 25 characters with the default limit of 20 keeps the first 20. Hide keeps the window
			// object alive so the caller can read Text and Result; Window_Deactivated closes it
			// only when CloseWhenHidden is set, which GetTouchKeyboard turns off.
			Hide();
		}

		private void EnterKey_Click(object sender, RoutedEventArgs e)
		{
			CloseKeyboard(true);
		}

		/// <summary>
		/// Deletes the character before the caret, like a physical backspace. At the end it drops
		/// the last character and moves the caret to the end; in the middle 'abc' with caret 2
		/// becomes 'ac' with caret 1; at the start nothing changes. Whenever the box ends up empty,
		/// Shift is checked again so the next letter is capitalised.
		/// </summary>
		private void HandleBackspace()
		{
			if (this.KeyboardText.Text.Length == 0)
			{
				// Special case for backspacing when there is no text
				this.ShiftChck.IsChecked = true;
			}
			else
			{
				if (this.KeyboardText.Text.Length == this.KeyboardText.CaretIndex)
				{
					//Caret is at the end of text
					this.KeyboardText.Text = this.KeyboardText.Text.Substring(0, this.KeyboardText.Text.Length - 1);
					SetFocusToEndOfText();
				}
				else
				{
					int caretIdx = this.KeyboardText.CaretIndex;
					if (caretIdx == 0)
					{
						//Caret is at the begining of text, so nothing to remove
					}
					else
					{
						//Caret is somewhere in the middle of the text
						String part1 = this.KeyboardText.Text.Substring(0, caretIdx - 1);
						String lastPart = this.KeyboardText.Text.Substring(caretIdx);
						String final = part1 + lastPart;
						this.KeyboardText.Text = final;
						this.KeyboardText.CaretIndex = caretIdx - 1;
					}
				}
			}
			if (this.KeyboardText.Text.Length == 0)
			{
				// Special case for backspacing when there is no text
				this.ShiftChck.IsChecked = true;
			}

			// Returns focus to the box so physical keys keep reaching KeyboardText_KeyDown.
			this.KeyboardText.Focus();
		}

		/// <summary>
		/// Called for every key-down and, for Back, again on key-up. Any physical key clears a
		/// pending Shift; Back on an empty box checks it again, Return accepts, Escape cancels, and
		/// Caps Lock makes CapsChck follow the real lock state read through Windows Forms.
		/// </summary>
		private void HandlePhysicalKey(KeyEventArgs e)
		{

			if (this.ShiftChck.IsChecked == true)
			{
				this.ShiftChck.IsChecked = false;
			}

			switch (e.Key)
			{
				case Key.Back:
					if (this.KeyboardText.Text.Length == 0)
					{
						// Special case for backspacing when there is no text
						this.ShiftChck.IsChecked = true;
					}
					break;
				case Key.Return:
					CloseKeyboard(true);
					break;
				case Key.Escape:
					CloseKeyboard(false);
					break;
				case Key.Capital:
					this.CapsChck.IsChecked = System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.CapsLock);
					break;
				default:
					// Fine
					break;
			}
		}

		private void KeyboardText_KeyDown(object sender, KeyEventArgs e)
		{
			HandlePhysicalKey(e);
		}

		/// <summary>
		/// Moves the caret one place left, stopping at 0.
		/// </summary>
		private void LeftArrowBtn_Click(object sender, RoutedEventArgs e)
		{
			if (this.KeyboardText.Text.Length > 0)
			{
				if (this.KeyboardText.CaretIndex > 0)
				{
					this.KeyboardText.CaretIndex = this.KeyboardText.CaretIndex - 1;
				}
			}
		}

		/// <summary>
		/// Types the caption of the pressed button at the caret. The caption is lower-cased unless
		/// Shift or Caps is checked, and Shift is released after one letter. Typing stops at
		/// MAX_CHARS_TEXTBOX characters. In the middle of the text, 'ac' with caret 1 and an
		/// unshifted 'B' key becomes 'abc' with caret 2.
		/// </summary>
		private void LetterClick(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			String content = button.Content.ToString();

			if ((this.ShiftChck.IsChecked == false) && (this.CapsChck.IsChecked == false))
			{
				content = content.ToLower();
			}
			if (this.ShiftChck.IsChecked == true)
			{
				this.ShiftChck.IsChecked = false;
			}
			
			if (this.KeyboardText.Text.Length < MAX_CHARS_TEXTBOX)
			{
				if (this.KeyboardText.Text.Length == 0
					||
					this.KeyboardText.Text.Length == this.KeyboardText.CaretIndex)
				{
					//Caret in at the end of text
					this.KeyboardText.Text = this.KeyboardText.Text + content;
					// Appending keeps the caret at the end, so repeated keys keep appending.
					SetFocusToEndOfText();
				}
				else
				{
					//Carret has been moved in middle of the text, so we need to insert
					int caretIdx = this.KeyboardText.CaretIndex;

					String part1 = this.KeyboardText.Text.Substring(0, caretIdx);
					String part2 = this.KeyboardText.Text.Substring(caretIdx);
					String final = part1 + content + part2;
					this.KeyboardText.Text = final;
					this.KeyboardText.CaretIndex = caretIdx + 1;
					this.KeyboardText.Focus();
				}

				this.Text = this.KeyboardText.Text;
			}
		}

		/// <summary>
		/// OK accepts with neither navigation flag set; Last and Next accept with exactly one of
		/// them set.
		/// </summary>
		private void OkBtn_Click(object sender, RoutedEventArgs e)
		{
			this.Last = false;
			this.Next = false;
			CloseKeyboard(true);
		}

		private void LastBtn_Click(object sender, MouseButtonEventArgs e)
		{
			this.Last = true;
			this.Next = false;
			CloseKeyboard(true);
		}

		private void NextBtn_Click(object sender, MouseButtonEventArgs e)
		{
			this.Last = false;
			this.Next = true;
			CloseKeyboard(true);
		}

		//Added to Reset the Audio
		private void AudioReset_Click(object sender, RoutedEventArgs e)
		{	
			// Toggles AudioReset and shows its state through the button's opacity: full when set,
			// half when clear.
			if(this.AudioReset == false)
			{
				this.AudioReset = true;
				this.ResetAudioBtn.Opacity = 1;
			}
			else
			{
				this.AudioReset = false;
				this.ResetAudioBtn.Opacity = 0.5;
			}
		}

		/// <summary>
		/// Moves the caret one place right, stopping at the end of the text.
		/// </summary>
		private void RightArrowBtn_Click(object sender, RoutedEventArgs e)
		{
			if (this.KeyboardText.Text.Length > 0)
			{
				if (this.KeyboardText.CaretIndex < this.KeyboardText.Text.Length)
				{
					this.KeyboardText.CaretIndex = this.KeyboardText.CaretIndex + 1;
				}
			}
		}

		/// <summary>
		/// Focus comes first, then the caret is placed after the last character.
		/// </summary>
		void SetFocusToEndOfText()
		{
			this.KeyboardText.Focus();
			this.KeyboardText.CaretIndex = this.KeyboardText.Text.Length;
		}

		private void ShiftChck_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Gives keyboard focus to the box as soon as the window loads, so physical typing works
		/// without a click first.
		/// </summary>
		void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.KeyboardText.Focus();
		}

		/// <summary>
		/// Back is handled again on key-up, after the key-down pass, so the empty-text check runs
		/// once the deletion has been applied.
		/// </summary>
		private void KeyboardText_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Back)
			{
				HandlePhysicalKey(e);
			}
		}

		/// <summary>
		/// Selects the fx count for the slider: its range becomes MaxNumberOfFx, the fx label is
		/// highlighted and the slider moves to the current count. The selection flag is set before
		/// Value is assigned, so a ValueChanged raised by that assignment edits the fx count.
		/// </summary>
		private void FxSelected(object sender, MouseButtonEventArgs e)
		{
			instance.SelNumberOfAuxs = false;
			instance.SelNumberOfgroups = false;
			instance.SelNumberOfMatrixs = false;
			instance.SelDefaults = false;
			instance.SylanexSlider.Maximum = Galritra.Objects.BaseObject.MaxNumberOfFx;
			instance.SelNumberOfFxs = true;

			instance.NumberOfFxsText.BorderBrush = System.Windows.Media.Brushes.Yellow;
			instance.NumberOfAuxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfgroupsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfMatrixsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.RestoreDefaultText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.CurrentSetupText.BorderBrush = System.Windows.Media.Brushes.Black;

			instance.SylanexSlider.Value = instance.NumberOfFxs;
			UpdateBusData();

			instance.DefaultCode = 2;
		}

		/// <summary>
		/// Unlike the other selectors, this leaves every selection flag false and highlights
		/// nothing, so later slider moves change no count and only recompute NumberOfAuxs as the
		/// remainder.
		/// </summary>
		private void AuxSelected(object sender, MouseButtonEventArgs e)
		{
			instance.SylanexSlider.Maximum = Galritra.Objects.BaseObject.MaxOutputChannels;
			instance.SelNumberOfFxs = false;
			instance.SelNumberOfAuxs = false;
			instance.SelNumberOfgroups = false;
			instance.SelNumberOfMatrixs = false;
			instance.SelDefaults = false;

			instance.NumberOfFxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfAuxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfgroupsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfMatrixsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.RestoreDefaultText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.CurrentSetupText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.SylanexSlider.Value = instance.NumberOfAuxs;
			UpdateBusData();
			instance.DefaultCode = 2;

		}

		/// <summary>
		/// Same pattern as FxSelected for the matrix count, with the slider range set to
		/// MaxOutputChannels.
		/// </summary>
		private void MatrixSelected(object sender, MouseButtonEventArgs e)
		{
			instance.SylanexSlider.Maximum = Galritra.Objects.BaseObject.MaxOutputChannels;
			instance.SelNumberOfFxs = false;
			instance.SelNumberOfAuxs = false;
			instance.SelNumberOfgroups = false;
			instance.SelNumberOfMatrixs = true;
			instance.SelDefaults = false;

			instance.NumberOfFxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfAuxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfgroupsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfMatrixsText.BorderBrush = System.Windows.Media.Brushes.Yellow;
			instance.RestoreDefaultText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.CurrentSetupText.BorderBrush = System.Windows.Media.Brushes.Black;

			instance.SylanexSlider.Value = instance.NumberOfMatrixs;
			UpdateBusData();
			instance.DefaultCode = 2;
		}

		/// <summary>
		/// Same pattern as FxSelected for the group count, with the slider range set to
		/// MaxOutputChannels.
		/// </summary>
		private void GroupSelected(object sender, MouseButtonEventArgs e)
		{
			instance.SylanexSlider.Maximum = Galritra.Objects.BaseObject.MaxOutputChannels;
			instance.SelNumberOfFxs = false;
			instance.SelNumberOfAuxs = false;
			instance.SelNumberOfgroups = true;
			instance.SelNumberOfMatrixs = false;
			instance.SelDefaults = false;

			instance.NumberOfFxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfAuxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfgroupsText.BorderBrush = System.Windows.Media.Brushes.Yellow;
			instance.NumberOfMatrixsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.RestoreDefaultText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.CurrentSetupText.BorderBrush = System.Windows.Media.Brushes.Black;

			instance.SylanexSlider.Value = instance.NumberOfgroups;
			UpdateBusData();
			instance.DefaultCode = 2;
		}

		/// <summary>
		/// Resets to the default split: every output channel to auxes and none to fx, groups or
		/// matrices, with DefaultCode 1. Since no count is selected, moving the slider to 0
		/// afterwards changes no count.
		/// </summary>
		private void RestoreDefault(object sender, MouseButtonEventArgs e)
		{
			instance.SelNumberOfFxs = false;
			instance.SelNumberOfAuxs = false;
			instance.SelNumberOfgroups = false;
			instance.SelNumberOfMatrixs = false;
			instance.SelDefaults = true;

			instance.NumberOfFxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfAuxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfgroupsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfMatrixsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.RestoreDefaultText.BorderBrush = System.Windows.Media.Brushes.Yellow;
			instance.CurrentSetupText.BorderBrush = System.Windows.Media.Brushes.Black;

			instance.NumberOfAuxs = Galritra.Objects.BaseObject.MaxOutputChannels;
			instance.NumberOfFxs = 0;
			instance.NumberOfMatrixs = 0;
			instance.NumberOfgroups = 0;
			UpdateBusData();
			instance.SylanexSlider.Value = 0;
			instance.DefaultCode = 1;
		}

		/// <summary>
		/// Zeroes all four counts, sets DefaultCode 0 and highlights the current-setup choice.
		/// </summary>
		private void CurrentSetup(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			instance.SelNumberOfFxs = false;
			instance.SelNumberOfAuxs = false;
			instance.SelNumberOfgroups = false;
			instance.SelNumberOfMatrixs = false;
			instance.SelDefaults = false;

			instance.NumberOfFxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfAuxsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfgroupsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.NumberOfMatrixsText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.RestoreDefaultText.BorderBrush = System.Windows.Media.Brushes.Black;
			instance.CurrentSetupText.BorderBrush = System.Windows.Media.Brushes.Yellow;

			instance.NumberOfAuxs = 0;
			instance.NumberOfFxs = 0;
			instance.NumberOfMatrixs = 0;
			instance.NumberOfgroups = 0;
			instance.DefaultCode = 0;
			UpdateBusData();
			instance.SylanexSlider.Value = 0;
		}

        /// <summary>
        /// Applies the slider value to whichever count is selected, then makes auxes the remainder.
        /// A new value is kept only if fx + groups + matrices still fits in MaxOutputChannels;
        /// otherwise the count reverts to the last accepted value in OldFx, OldGroup or OldMatrix.
        /// Example: with 16 channels, 6 groups and 4 matrices, moving fx to 8 gives 16 − 8 − 6 − 4
        /// = −2, so fx reverts; moving it to 5 is kept and leaves 1 aux.
        /// </summary>
        void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			var Slider= (Slider)sender;
            int MaxChannels = Galritra.Objects.BaseObject.MaxOutputChannels;

			if(SelNumberOfFxs)
			{
				instance.NumberOfFxs = (int)Slider.Value;
				if ((MaxChannels - instance.NumberOfFxs - instance.NumberOfgroups - instance.NumberOfMatrixs) < 0)
				{
					instance.NumberOfFxs = instance.OldFx;
				}
				else
				{
					instance.OldFx = instance.NumberOfFxs;
				}
				instance.NumberOfFxs = instance.OldFx;
				instance.DefaultCode = 2;
			}
			else if(SelNumberOfgroups)
			{
				instance.NumberOfgroups = (int)Slider.Value;
				if ((MaxChannels - instance.NumberOfFxs - instance.NumberOfgroups - instance.NumberOfMatrixs) < 0)
				{
					instance.NumberOfgroups = instance.OldGroup;
				}
				else
				{
					instance.OldGroup = instance.NumberOfgroups;
				}
				instance.DefaultCode = 2;
			}
			else if(SelNumberOfMatrixs)
			{
				instance.NumberOfMatrixs = (int)Slider.Value;
				if ((MaxChannels - instance.NumberOfFxs - instance.NumberOfgroups - instance.NumberOfMatrixs) < 0)
				{
					instance.NumberOfMatrixs = instance.OldMatrix;
				}
				else
				{
					instance.OldMatrix = instance.NumberOfMatrixs;
				}
				instance.DefaultCode = 2;
			}
			
			// The reverts above keep this difference at zero or more.
			instance.NumberOfAuxs = (byte)(MaxChannels - instance.NumberOfFxs - instance.NumberOfgroups - instance.NumberOfMatrixs);
			UpdateBusData();
		}

		/// <summary>
		/// Last accepted counts, used by Slider_ValueChanged to undo a value that would overflow
		/// the channel total.
		/// </summary>
		private int OldFx = 0;
		private int OldGroup = 0;
		private int OldMatrix = 0;

        /// <summary>
        /// Static; set on each GetTouchKeyboard call and read by CloseKeyboard.
        /// </summary>
        private static bool LocalAllowBlankString =false;

        /// <summary>
        /// Guards the one-time InputLanguageChanged subscription across all windows.
        /// </summary>
        private static bool runOnce = false;

        /// <summary>
        /// Closes the window only when it is no longer visible and CloseWhenHidden is set, clearing
        /// the parent's blur first.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
		{
				if (CloseWhenHidden && this.Visibility != Visibility.Visible)
				{
					if (_Parent != null) _Parent.Effect = null;
					Close();
				}
		}


		/// <summary>
		/// Cycles to the next installed input language after the current one, wrapping to the
		/// first. The loop stops one short of the last index so that i + 1 stays in range. Example:
		/// with en-GB, ru-RU and de-DE installed and de-DE current, no match is found and en-GB is
		/// chosen.
		/// </summary>
		private void ChangeLanguageClick(object sender, MouseButtonEventArgs e)
		{
			System.Collections.IEnumerable iel = System.Windows.Input.InputLanguageManager.Current.AvailableInputLanguages;
			List<CultureInfo> CI = new List<CultureInfo>();
			foreach (System.Globalization.CultureInfo cii in iel)
			{
				CultureInfo info = (System.Globalization.CultureInfo)cii;
				CI.Add(info);
			}
			System.Windows.Input.InputLanguageManager ILM = System.Windows.Input.InputLanguageManager.Current;
			CultureInfo TopCultureInfo = ILM.CurrentInputLanguage;
			CultureInfo SelectCultureInfo = CI[0];
			for (int i = 0; i < CI.Count - 1; i++)
			{
				if (TopCultureInfo.CompareInfo == CI[i].CompareInfo)
				{
					SelectCultureInfo = CI[i + 1];
					break;
				}
			}

            ChangeLanguageToCulture(SelectCultureInfo);
		}

		/// <summary>
		/// Runs each second while the dialog is up. Once the window is Hidden, that is neither
		/// Visible nor Collapsed, it logs, clears the parent's blur and detaches itself.
		/// </summary>
		private void CheckKeyboardVisibility_Clock(object sender, EventArgs e)
		{
			if (this.Visibility != Visibility.Visible && this.Visibility != Visibility.Collapsed)
			{
				Logger.Write(string.Format("FUZZY! - Killing non visible keyboard!!!"));
				if (_Parent != null) _Parent.Effect = null;
				_KeyboardVisibilityTimer.Tick -= CheckKeyboardVisibility_Clock;
				_KeyboardVisibilityTimer = null;
			}
		}

		/// <summary>
		/// When the box becomes visible, its text is selected and focused so the first physical
		/// keystroke replaces it.
		/// </summary>
		private void KeyboardText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (sender is TextBox)
			{
				if(KeyboardText.Visibility == Visibility.Visible)
				{
					if (KeyboardText.Text.Length > 0) KeyboardText.SelectAll();
					KeyboardText.Focus();
				}
			}
		}
	}
}
