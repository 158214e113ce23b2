using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Galritra.Objects;

namespace Etype_MainSurface
{
	public partial class EQSectionWindow : Window
	{
	    void OnOneLeft(object sender, MouseButtonEventArgs e)
		{
			Etype_MainSurface.SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.AudioItemEq, null);
			// Index 0 has no channel to its left.
			if (current_index == 0)
				return;

			// find input index via mapping object
			int sub_index = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(this.current_index - 1));

			// check whether the panel on the left is an eq panel
			if ((ChannelModeTypeFlags)topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannelFlag((ushort)sub_index) == ChannelModeTypeFlags.Eq)
			{
				// An EQ entry to the left is skipped by resolving the entry two steps back
				// instead.
				if (this.current_index < 2)
					return;
				sub_index = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(this.current_index - 2));
				current_index = current_index - 1;
			}

			// get id of panel element on the left
			int new_ctrl_index = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)sub_index);

			// decrement index
			current_index = current_index - 1;
			// hide/show panels
			ShiftToSelectedIndex( new_ctrl_index, this.current_index);

			// animate channel name text
			var animation = new DoubleAnimation(20,
								new Duration(TimeSpan.FromSeconds(0.25)));
			// From and To override the constructor's target of 20: the size grows from 22 to 30 in
			// 0.25 s, then reverses back to 22, 0.5 s in all.
			animation.From = 22.0;
			animation.To = 30.0;
			animation.AutoReverse = true;
			ChannelNameText.BeginAnimation(Control.FontSizeProperty, animation);
	   }
	}
}
