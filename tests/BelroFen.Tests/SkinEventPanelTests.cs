/*
 * Builds a real event panel with a FormEvent subclass that records the size of, and one pixel
 * from, the bitmap passed to SetLayerForm. It then triggers an appointment refresh and checks the
 * drawing against the shared skin's event background. The "FormEvent" entry is removed from
 * FormParent.forms before the panel is built and again in the finally block.
 */
using System.Drawing;
using BelroFen.GUI;
using BelroFen.Kernel;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// A real panel drawn from the shipped skin.
    /// </summary>
    [Collection("Kernel")]
    public class SkinEventPanelTests
    {
        /// <summary>
        /// The event panel, keeping the bitmap it hands to the layered window.
        /// </summary>
        private class EventPanel : FormEvent
        {
            /// <summary>
            /// Width and height last passed to SetLayerForm; stays empty if no draw reaches it.
            /// </summary>
            public Size Drawn;
            public Color Middle;

            public EventPanel() : base(null)
            {
            }

            /// <summary>
            /// Exposes the protected static skin that the panels share, so the test can read the
            /// event form's background.
            /// </summary>
            public static Skin SharedSkin
            {
                get { return objSkin; }
            }

            protected override void SetLayerForm(Bitmap bitmap, int width, int height, FormParent self, bool show)
            {
                Drawn = new Size(width, height);
                // Samples the pixel at mid-width, 14 rows above the bottom edge; the test expects
                // its alpha to be 200.
                Middle = bitmap.GetPixel(width / 2, height - 14);
                // Passes the bitmap on, so the panel still gets its layered window after the
                // values are recorded.
                base.SetLayerForm(bitmap, width, height, self, show);
            }
        }

        [Fact]
        public void EventPanelDrawsItsBitmapFromTheSkin()
        {
            FormParent.forms.Remove("FormEvent");
            EventPanel panel = new EventPanel();
            try
            {
                // In SkinPanelTests, Appointment is the refresh that reaches the FormEvent panel
                // and none of the other three.
                FormParent.ShouldRefresh(RefreshType.Appointment);

                Background background = EventPanel.SharedSkin.ObjEventForm.ObjBackground;
                // The drawn width is the skin background's, and the drawn height is the panel's
                // own.
                Assert.Equal(new Size(background.Width, panel.Height), panel.Drawn);
                Assert.True(panel.Height >= background.MarginTop + background.MarginBottom + background.BottomPadding);
                Assert.Equal(200, panel.Middle.A);
            }
            finally
            {
                FormParent.forms.Remove("FormEvent");
                // Disposed after the registry entry is removed.
                panel.Dispose();
            }
        }
    }
}
