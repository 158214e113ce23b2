using System.Collections.Generic;
using System.ComponentModel;
using MelriRa.GUIControls;
using TumblerPickerLib;
using Xunit;

namespace MelriRa.Tests
{
    /// <summary>
    /// The tumbler picker's data as the go-to window (004) and the cue event editor (005) use it:
    /// a drum of channel numbers whose index change is turned back into a channel.
    /// </summary>
    public class GuiControlsTests
    {
        private static List<int> Channels(int count)
        {
            List<int> values = new List<int>();
            for (int i = 1; i <= count; i++)
                values.Add(i);
            return values;
        }

        [Fact]
        public void MovingTheTumblerGivesTheChannelOfTheNewIndex()
        {
            TumblerData tumbler = new TumblerData(Channels(48), 0);
            int channel = 0;
            tumbler.PropertyChanged += (sender, args) =>
            {
                if (((TumblerData)sender).SelectedValue != null)
                    channel = int.Parse(((TumblerData)sender).SelectedValue.ToString());
            };

            tumbler.SelectedValueIndex = 11;

            Assert.Equal(12, channel);
        }

        [Fact]
        public void OneChangeIsNotifiedOnceAndTheSameIndexNotAtAll()
        {
            // the go-to window swallows exactly the next notification after the number pad moved
            // the drum, so a change must not be notified twice
            TumblerData tumbler = new TumblerData(Channels(8), 3);
            List<string> notified = new List<string>();
            tumbler.PropertyChanged += (sender, args) => notified.Add(args.PropertyName);

            tumbler.SelectedValueIndex = 3;
            Assert.Empty(notified);

            tumbler.SelectedValueIndex = 5;
            Assert.Equal(new[] { "SelectedValueIndex" }, notified);
        }

        [Fact]
        public void AnIndexOffTheDrumSelectsNoValue()
        {
            TumblerData tumbler = new TumblerData(Channels(4), 0);

            tumbler.SelectedValueIndex = 4;
            Assert.Null(tumbler.SelectedValue);

            tumbler.SelectedValueIndex = -1;
            Assert.Null(tumbler.SelectedValue);

            tumbler.SelectedValueIndex = 3;
            Assert.Equal(4, tumbler.SelectedValue);
        }

        [Fact]
        public void TheYearDrumIsFoundAtTheOneBasedPositionTheClockIsSetFrom()
        {
            // the centre's set-time window (001/006) builds the years 2014..2029 and writes
            // position + 2013 into the clock
            List<int> years = new List<int>();
            for (int year = 2014; year < 2030; ++year)
                years.Add(year);
            SetTimeTumblerData yearDrum = new SetTimeTumblerData(years, 0, "");

            int position = yearDrum.FindIndex(2024);
            yearDrum.SelectedValueIndex = position;

            Assert.Equal(11, position);
            Assert.Equal(2024, yearDrum.SelectedValue);
            Assert.Equal(0, yearDrum.FindIndex(2031));
        }
    }
}
