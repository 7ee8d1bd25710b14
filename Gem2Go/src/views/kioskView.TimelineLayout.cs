/*
 * Arranges the kiosk's lines on screen for the current timeline's layout type. Each case first
 * uses SetTimeLineItem to give every line its share of currentTimeline.timelineitem, chosen by
 * position. Then, on the main thread, it sets the outer padding of alImgView and the proportional
 * bounds, padding and visibility of each line's AbsoluteLayout. The padding stored in
 * alImgView.LayoutPadding is what ShowKioskItem later copies into the view's own padding. Lines
 * past the layout's slot count are hidden.
 */
using FFImageLoading.Forms;
using Newtonsoft.Json;
using zentero.data.json;
using SkiaSharp.Views.Forms;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.XForms.ComboBox;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;

namespace Gem2Go.views
{
    public partial class kioskView : ViewContainer
    {

		#region [Timeline standaard View]
		/// <summary>
		/// In every split layout, items whose positiontypid is Int32.MinValue are grouped with
		/// LeftOrTop items on the first line.
		/// </summary>
		void SetTimelineLayout()
        {
			switch (currentTimeline.layouttypid)
			{
				case (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftBottomRightTop1_1:
				case (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftBottomRightTop1_2:
					for (int i = 0; i < lines.Count; i++)
					{
						if (i == 0)
							SetTimeLineItem(currentTimeline.timelineitem.Where(w => w.positiontypid == (int)gem2go.commons.common.kioskTimelineItemPositions.LeftOrTop || w.positiontypid == Int32.MinValue).ToList(), lines[i]);
						else if (i == 1)
							SetTimeLineItem(currentTimeline.timelineitem.Where(w => w.positiontypid == (int)gem2go.commons.common.kioskTimelineItemPositions.RightOrBottom).ToList(), lines[i]);
						else
							SetTimeLineItem(null, lines[i]);

					}
					Device.BeginInvokeOnMainThread(() =>
					{
						alImgView.Padding = alImgView.LayoutPadding = new Thickness(0, 0, 0, 0);

						if (!string.IsNullOrEmpty(currentPlayList.hintergrundfoto))
                        {
							// With a background photo, the content is inset 5% of the width left
							// and right, 10.5% of the height at the top and 5% at the bottom,
							// truncated to whole units. On a 1080 by 1920 container that is 54,
							// 201, 54, 96. Layout 1_2 in portrait uses a bottom inset of 5
							// instead.
							alImgView.Padding = alImgView.LayoutPadding =
								new Thickness((int)(LayoutSettings.appContainerWidthCurrent * 0.05), (int)(LayoutSettings.appContainerHeightCurrent * 0.105), (int)(LayoutSettings.appContainerWidthCurrent * 0.05), 
								 currentTimeline.layouttypid == (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftBottomRightTop1_2 && LayoutSettings.isKioskLandscape == false ? 5 : (int)(LayoutSettings.appContainerHeightCurrent * 0.05));
							
						}
						AbsoluteLayout.SetLayoutBounds(alImgView, new Rectangle(0, 0, 1, 1));
						AbsoluteLayout.SetLayoutFlags(alImgView, AbsoluteLayoutFlags.All);
						for (int i = 0; i < lines.Count; i++)
						{
							lines[i].al.Children.Clear();
							lines[i].al.Padding = new Thickness(0, i == 1 && currentTimeline.layouttypid != (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftBottomRightTop1_2 ? 5 : 0, 0, i == 0 ? 5 : 0);
							if (LayoutSettings.isKioskLandscape)
                            {
								lines[i].al.Padding = new Thickness(0, 0, 0, 0);
								
								if (currentTimeline.layouttypid == (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftBottomRightTop1_2)
								{
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(i == 0 ? 0 : 1, 0.5, 0.475, 1));
								}
								else
								{
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(i == 0 ? 0 : 1, 0.5, 0.475, 1));
								}
								
							}
							else
							{
								if (currentTimeline.layouttypid == (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftBottomRightTop1_2)
								{
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(i == 0 ? 0 : 1, i == 0 ? 0 : 1, i == 0 ? 1 : 0.56, 0.5));
								}
								else
								{
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(0, i == 0 ? 0 : 1, 1, 0.5));
								}
								
							}
							AbsoluteLayout.SetLayoutFlags(lines[i].al, AbsoluteLayoutFlags.All);
							// Only the first two lines are shown.
							lines[i].al.IsVisible = i < 2;
						}
						alImgView.ForceLayout();
					});
					break;
				case (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftMiddleOfTwoCombinesToTop56RightBottom44:
					for (int i = 0; i < lines.Count; i++)
					{
						if (i == 0)
							SetTimeLineItem(currentTimeline.timelineitem.Where(w => w.positiontypid == (int)gem2go.commons.common.kioskTimelineItemPositions.LeftOrTop || w.positiontypid == Int32.MinValue).ToList(), lines[i]);
						else if (i == 1)
							SetTimeLineItem(currentTimeline.timelineitem.Where(w => w.positiontypid == (int)gem2go.commons.common.kioskTimelineItemPositions.Bottom).ToList(), lines[i]);
						else
							SetTimeLineItem(currentTimeline.timelineitem.Where(w => w.positiontypid == (int)gem2go.commons.common.kioskTimelineItemPositions.RightOrBottom).ToList(), lines[i]);

					}
					Device.BeginInvokeOnMainThread(() =>
					{
						alImgView.Padding = alImgView.LayoutPadding = new Thickness(0, 0, 0, 0);
						if (!string.IsNullOrEmpty(currentPlayList.hintergrundfoto))
                        {
							alImgView.Padding = alImgView.LayoutPadding =
								new Thickness((int)(LayoutSettings.appContainerWidthCurrent * 0.05), (int)(LayoutSettings.appContainerHeightCurrent * 0.105), (int)(LayoutSettings.appContainerWidthCurrent * 0.05), (int)(LayoutSettings.appContainerHeightCurrent * 0.05));

						}
						AbsoluteLayout.SetLayoutBounds(alImgView, new Rectangle(0, 0, 1, 1));
						AbsoluteLayout.SetLayoutFlags(alImgView, AbsoluteLayoutFlags.All);
						for (int i = 0; i < lines.Count; i++)
						{
							lines[i].al.Children.Clear();
							// Orientation here comes from LayoutSettings.isLandscape. Line padding
							// is reset only in landscape, so in portrait each line keeps the
							// padding it had before.
							if (LayoutSettings.isLandscape)
							{
								lines[i].al.Padding = new Thickness(0, 0, 0, 0);
								
									if (i < 2)
                                    {
									// Landscape columns are 25%, 35% and 25% wide; a proportional
									// X of 0.5 centres the middle one at 0.325 to 0.675, leaving
									// 7.5% gaps.
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(i == 0 ? 0 : 0.5, 0.5, i == 0 ? 0.25 : 0.35, 1));
									}
									else
									{
										AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(1, 0.5, 0.25, 1));

									}
								
							}
							else
							{
                                if (i < 2)
                                {
									// Portrait uses the same split as rows: 25% at the top, 35%
									// centred, 25% at the bottom.
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(0.5, i == 0 ? 0 : 0.5, 1,  i == 0 ? 0.25 : 0.35));
								}
								else
                                {
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(0.5, 1, 1,  0.25));

								}
								
							}
							AbsoluteLayout.SetLayoutFlags(lines[i].al, AbsoluteLayoutFlags.All);
							lines[i].al.IsVisible = i < 3;
						}
						alImgView.ForceLayout();
					});
					break;
				case (int)gem2go.commons.common.kioskTimelineLayoutTypes.topLeftOrRightOfTwoCombinesToBottom6040BottomRight:
				case (int)gem2go.commons.common.kioskTimelineLayoutTypes.topLeftOrRightOfTwoCombinesToBottom4060BottomLeft:
					// Same item split as the two-slot case above.
					for (int i = 0; i < lines.Count; i++)
					{
						if (i == 0)
							SetTimeLineItem(currentTimeline.timelineitem.Where(w => w.positiontypid == (int)gem2go.commons.common.kioskTimelineItemPositions.LeftOrTop || w.positiontypid == Int32.MinValue).ToList(), lines[i]);
						else if (i == 1)
							SetTimeLineItem(currentTimeline.timelineitem.Where(w => w.positiontypid == (int)gem2go.commons.common.kioskTimelineItemPositions.RightOrBottom).ToList(), lines[i]);
						else
							SetTimeLineItem(null, lines[i]);

					}
					Device.BeginInvokeOnMainThread(() =>
					{
						alImgView.Padding = alImgView.LayoutPadding = new Thickness(0, 0, 0, 0);
						if (!string.IsNullOrEmpty(currentPlayList.hintergrundfoto))
						{
							alImgView.Padding = alImgView.LayoutPadding =
								new Thickness((int)(LayoutSettings.appContainerWidthCurrent * 0.05), (int)(LayoutSettings.appContainerHeightCurrent * 0.105), (int)(LayoutSettings.appContainerWidthCurrent * 0.05), 
								currentTimeline.layouttypid == (int)gem2go.commons.common.kioskTimelineLayoutTypes.leftBottomRightTop1_2 && LayoutSettings.isKioskLandscape == false ? 5 : (int)(LayoutSettings.appContainerHeightCurrent * 0.05));

						}
						AbsoluteLayout.SetLayoutBounds(alImgView, new Rectangle(0, 0, 1, 1));
						AbsoluteLayout.SetLayoutFlags(alImgView, AbsoluteLayoutFlags.All);
						for (int i = 0; i < lines.Count; i++)
						{
							lines[i].al.Children.Clear();
							if (LayoutSettings.isKioskLandscape)
							{
								lines[i].al.Padding = new Thickness(0, 0, 0, 0);
								if (currentTimeline.layouttypid == (int)gem2go.commons.common.kioskTimelineLayoutTypes.topLeftOrRightOfTwoCombinesToBottom6040BottomRight)
								{
									// 6040 puts a 63.4% column left and a 31.6% column right, and
									// 4060 swaps the widths; the two add up to 95%, leaving a 5%
									// gap.
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(i == 0 ? 0 : 1, 0.5, i == 0 ? 0.634 : 0.316, 1));
								}
								else
								{
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(i == 0 ? 0 : 1, 0.5, i == 0 ? 0.316 : 0.634 , 1));
								}
	
							}
							else
							{
								if (currentTimeline.layouttypid == (int)gem2go.commons.common.kioskTimelineLayoutTypes.topLeftOrRightOfTwoCombinesToBottom6040BottomRight)
								{
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(i == 0 ? 0 : 1, i == 0 ? 0 : 1, 1, i == 0 ? 0.634 : 0.316));
								}
								else
								{
									AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(0, i == 0 ? 0 : 1, 1, i == 0 ? 0.316 : 0.634));
								}
								
							}
							AbsoluteLayout.SetLayoutFlags(lines[i].al, AbsoluteLayoutFlags.All);
							lines[i].al.IsVisible = i < 2;
						}
						alImgView.ForceLayout();
					});
					break;
				default:
					for (int i = 0; i < lines.Count; i++)
					{
						SetTimeLineItem(i == 0 ? currentTimeline.timelineitem : null, lines[i]);
					}
					Device.BeginInvokeOnMainThread(() =>
					{
						alImgView.Padding = alImgView.LayoutPadding = new Thickness(0, 0, 0, 0);
						if (!string.IsNullOrEmpty(currentPlayList.hintergrundfoto))
                        {
							alImgView.Padding = alImgView.LayoutPadding =
								new Thickness((int)(LayoutSettings.appContainerWidthCurrent * 0.05), (int)(LayoutSettings.appContainerHeightCurrent * 0.105), (int)(LayoutSettings.appContainerWidthCurrent * 0.05), (int)(LayoutSettings.appContainerHeightCurrent * 0.05));

						}
						AbsoluteLayout.SetLayoutBounds(alImgView, new Rectangle(0, 0, 1, 1));
						AbsoluteLayout.SetLayoutFlags(alImgView, AbsoluteLayoutFlags.All);
						for (int i = 0; i < lines.Count; i++)
						{
							lines[i].al.Children.Clear();
							lines[i].al.IsVisible = i == 0;
							lines[i].al.Padding = new Thickness(0, 0, 0, 0);
							AbsoluteLayout.SetLayoutBounds(lines[i].al, new Rectangle(0, 0, 1, 1));
							AbsoluteLayout.SetLayoutFlags(lines[i].al, AbsoluteLayoutFlags.All);
						}
						alImgView.ForceLayout();
					});
					break;
			}
		}
        #endregion
    }
}
