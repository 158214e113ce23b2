using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Galritra.Messages;
using Galritra.Objects;
using LorroFen;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;
using HardwareEventIds = Galritra.Objects.BaseObject.HardwareEventIds;
using MonitorSurfaceCtrlIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs;

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// What the operator does on the started centre: the project page, the brightness window, the
    /// number pad, the user options and the talkback page.
    /// </summary>
    [Collection("CentreSurfaceDm")]
    public class OperatorTests
    {
        /// <summary>
        /// The project page's Activate command (CmdProjActivate) with a project's name: the
        /// project and its first show become active (the show has no cue list yet, so no cue
        /// window opens).
        /// </summary>
        [Fact]
        public void Activating_a_project_makes_its_folder_the_active_location()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            string gala = Path.Combine(EcoProp.GalritraProjectsLocation, "Gala");
            Directory.CreateDirectory(Path.Combine(gala, "Act1"));
            Assert.NotEqual(gala, EcoProp.ProjectActiveLocation);

            using (new CentreStart.Harness())
            {
                dm.EntryPointMessage(new DataMsg
                {
                    MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                    DestHandle = dm.Handle,
                    SvParamID = (ushort)CentreSurfaceDeviceIDs.CmdProjActivate,
                    DataString = "Gala"
                });
            }

            Assert.Equal("Gala", EcoProp.ProjectActiveName);
            Assert.Equal(gala, EcoProp.ProjectActiveLocation);
        }

        /// <summary>
        /// The project page's New Show command (CmdShowNew) on the selected project while a show
        /// is active: the new show gets its show file and its configuration cue, and the active
        /// show's cue list stays as it was. Its Activate command (CmdShowActivate) then makes the
        /// new show's file the active show location, as the cue window writes it.
        /// </summary>
        [Fact]
        public void A_new_show_made_while_a_show_is_active_gets_its_show_file_adds_no_cue_to_the_active_show_and_activates()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            string active = EcoProp.ShowActiveLocation;
            int cues = XDocument.Load(active).Descendants("Cue").Count();

            using (new CentreStart.Harness())
            {
                foreach (var (id, text) in new[] { (CentreSurfaceDeviceIDs.CmdProjSelect, "Project"), (CentreSurfaceDeviceIDs.CmdShowNew, "Act2") })
                {
                    CommandIdTests.Send(dm, (ushort)id, text);
                }
            }

            string project = Path.Combine(EcoProp.GalritraProjectsLocation, "Project");
            Assert.True(File.Exists(Path.Combine(project, "Act2", "Act2.xml")));
            // Where CreateShow points the store (under Mono its backslashes are part of one name).
            Assert.NotEmpty(Directory.GetFiles(project + @"\Act2\" + EcoProp.ConfigurationCue));
            Assert.Equal(cues, XDocument.Load(active).Descendants("Cue").Count());

            using (new CentreStart.Harness())
            {
                CommandIdTests.Send(dm, (ushort)CentreSurfaceDeviceIDs.CmdShowActivate, "<ShowActivate><ProjectName>Project</ProjectName><ShowName>Act2</ShowName></ShowActivate>");
            }

            Assert.Equal(Path.Combine(project, "Act2", "Act2.xml"), EcoProp.ShowActiveLocation);
        }

        /// <summary>
        /// The brightness window attaches its slider handlers under its own names; the engine
        /// reports the screen brightness (ScreenBrightness, as the window's slider writes it).
        /// </summary>
        [Fact]
        public void A_screen_brightness_from_the_engine_reaches_the_brightness_windows_handler()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            float shown = -1;
            // As the window's constructor attaches ProcessScreenBrightness.
            dm.AttachPercentageSv(CentreSurfaceDeviceIDs.Screen, 50f, (sender, e) => shown = ((StateVarsPercentage)dm.GetSV(e.SvId)).Data);

            dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = (ushort)CentreSurfaceDeviceIDs.ScreenBrightness,
                DataFloat = 70f
            });

            Assert.Equal(70f, shown);
        }

        /// <summary>
        /// The number pad's keys pressed on the surface once the start has subscribed them: the
        /// "." and "E" keys (NumberPadEX1, NumberPadEX2) type their own characters.
        /// </summary>
        [Fact]
        public void The_number_pads_dot_and_enter_keys_type_a_dot_and_an_E()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            using (new CentreStart.Harness())
            {
                dm.SetStringValue(CentreSurfaceDeviceIDs.NumberPadString, string.Empty, true);
                foreach (HardwareEventIds key in new[] { HardwareEventIds.HardwareNumpad1, HardwareEventIds.HardwareNumpadEX1, HardwareEventIds.HardwareNumpad5, HardwareEventIds.HardwareNumpadEX2 })
                {
                    dm.HardwareEventFunction(new byte[] { 1 }, key);
                    dm.HardwareEventFunction(new byte[] { 0 }, key);
                }
            }

            Assert.Equal("1.5E", dm.GetStringValue(CentreSurfaceDeviceIDs.NumberPadString));
        }

        /// <summary>
        /// The engine's auto save option (UserOption_AutoSave, the user options page's auto backup)
        /// switches the auto backup (UserOption_AutoSaveFunction).
        /// </summary>
        [Fact]
        public void The_engines_auto_save_option_switches_the_auto_backup()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            PropertyInfo enabled = typeof(CentreSurfaceDm).Assembly.GetType("Etype_CentreSurface.AutoSnapshots").GetProperty("EnableAutoSave");
            using (new CentreStart.Harness())
            {
                dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, CentreSurfaceDeviceIDs.UserOption_AutoSave, 0));
                Assert.False((bool)enabled.GetValue(null));
                dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, CentreSurfaceDeviceIDs.UserOption_AutoSave, 1));
            }

            Assert.True((bool)enabled.GetValue(null));
        }

        /// <summary>
        /// The user options page as the menu opens it (UserOptionsPage.Factory, kept as the menu's
        /// UserOptionPage): it shows the engine's oscillator setting (UserOption_OSC_Freq), and its
        /// oscillator button steps that setting on (btnRecallSafe_3B_Click).
        /// </summary>
        [Fact]
        public void The_user_options_pages_oscillator_button_steps_the_engines_oscillator_setting()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            Menu previous = dm.MainMenu;
            // The menu as far as the page reads it (its constructor builds its window).
            Menu menu = (Menu)FormatterServices.GetUninitializedObject(typeof(Menu));
            menu.WavesSoundgridControl = new WaveDisplay();
            dm.MainMenu = menu;
            try
            {
                using (new CentreStart.Harness())
                {
                    menu.UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, dm);
                    dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, CentreSurfaceDeviceIDs.UserOption_OSC_Freq, 2));
                    System.Windows.Controls.Button oscillator = (System.Windows.Controls.Button)typeof(UserOptionsPage).GetField("btnRecallSafe_3B", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu.UserOptionPage);
                    Assert.Equal(" Oscillator\n     1kHz", oscillator.Content);

                    typeof(UserOptionsPage).GetMethod("btnRecallSafe_3B_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu.UserOptionPage, new object[] { oscillator, null });
                }

                Assert.Equal(3, dm.GetSwitchValue(CentreSurfaceDeviceIDs.UserOption_OSC_Freq));
            }
            finally
            {
                dm.MainMenu = previous;
            }
        }

        /// <summary>
        /// The talkback page as the menu opens it (TalkBackSettings.Factory): the console's talk to
        /// bus and talk to buses switches, as the monitor object hands them on
        /// (updateTalkbackButtons), each check their own button, TalktoBus and TalktoBuses.
        /// </summary>
        [Fact]
        public void The_talkback_pages_bus_and_buses_buttons_show_their_own_switches()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            TalkBackSettings page = TalkBackSettings.Factory(App.ScreenIndex, dm);

            page.updatePageButtons((ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW, true);
            page.updatePageButtons((ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW, false);
            Assert.True(page.TBtoBus_Value);
            Assert.False(page.TBtoBuses_Value);

            page.updatePageButtons((ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW, false);
            page.updatePageButtons((ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW, true);
            Assert.False(page.TBtoBus_Value);
            Assert.True(page.TBtoBuses_Value);
        }
    }
}
