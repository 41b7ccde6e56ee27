/*
 * Keeps a list of popup notifiers stacked up from the bottom of the screen. AddNotifier builds,
 * registers and shows each popup and can play a sound. Each popup's Raising and CloseClick events
 * call back into the list so that popups added earlier move to stay clear of it. Adding, moving
 * and removing all run under one lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;

namespace BelroFen.GUI.TaskbarNotifier
{
    public class Notifiers : System.Collections.Generic.List<TaskbarNotifier>
    {
        /// <summary>
        /// Static, so every Notifiers instance shares this single lock.
        /// </summary>
        private static object objLock = new Object();

        public Notifiers()
            : base()
        {

        }

        public void AddNotifier(string title, string content, string soundPath)
        {
            lock (objLock)
            {
                TaskbarNotifier tn = new TaskbarNotifier();

                tn.SetBackgroundBitmap(Properties.Resources.note_bg2, Color.FromArgb(255, 0, 255));
                tn.SetCloseBitmap(new Bitmap(GetType(), "close.png"), Color.FromArgb(255, 0, 255), new Point(150, 8));
                tn.TitleRectangle = new Rectangle(40, 5, 70, 25);
                tn.ContentRectangle = new Rectangle(8, 41, 133, 68);
                tn.CloseClick += new EventHandler(RemoveNotifier);
                tn.Raising += new EventHandler(RaiseNotifier);
                // Appended last, so the new popup has the highest index, and every popup added
                // before it is moved relative to it.
                this.Add(tn);
                tn.CloseClickable = true;
                tn.TitleClickable = true;
                tn.ContentClickable = true;
                tn.EnableSelectionRectangle = true;

                tn.Show(title, content, 4);

                // An empty path means no sound, and load or play errors are swallowed so they
                // cannot stop the popup.
                if (soundPath != "")
                {
                    try
                    {
                        System.Media.SoundPlayer sound = new System.Media.SoundPlayer();
                        sound.SoundLocation = soundPath;
                        sound.LoadAsync();
                        sound.Play();
                    }
                    catch
                    { }
                }

                while (!tn.HasShow) { System.Windows.Forms.Application.DoEvents(); System.Windows.Forms.Application.DoEvents();
                // Pumps the message queue while HasShow is false; the body sets HasShow itself, so
                // the loop runs at most once.
                System.Windows.Forms.Application.DoEvents(); tn.HasShow = true; }
            }
        }

        private void RemoveNotifier(object obj, EventArgs ea)
        {
            lock (objLock)
            {
                // Moves each earlier popup down by the closed one's height, then drops it from the
                // list; e.g. closing a 100-pixel popup at index 2 moves indexes 1 and 0 down 100
                // pixels.
                int index = this.IndexOf((TaskbarNotifier)obj);
                int height = ((TaskbarNotifier)obj).Height;

                for (int i = index - 1; i > -1; i--)
                {
                    this[i].Location = new Point(this[i].Location.X, this[i].Location.Y + height);
                }

                this.Remove((TaskbarNotifier)obj);
            }
        }

        private void RaiseNotifier(object obj, EventArgs ea)
        {
            lock (objLock)
            {
                // The running height starts at the rising popup's height and grows by each earlier
                // popup's height, which places that popup that far above the bottom of the working
                // area; e.g. heights 120 then 100 put index-1 at bottom minus 220.
                int index = this.IndexOf((TaskbarNotifier)obj);
                int height = ((TaskbarNotifier)obj).Height;

                for (int i = index - 1; i > -1; i--)
                {
                    height += this[i].Height;
                    this[i].Location = new Point(this[i].Location.X, System.Windows.Forms.Screen.GetWorkingArea(new Rectangle()).Height - height);
                }
            }
        }
    }
}
