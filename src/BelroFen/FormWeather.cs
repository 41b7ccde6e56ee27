/*
 * Shows a skinned, layered window with today's weather and a forecast of the next five days. The
 * data is fetched on a BackgroundWorker, and the window is redrawn on the UI thread. When the form
 * loads, a fetch starts; the worker copies the station and city from settings and calls the
 * analyzer, and its completion calls DisplayUpdate. DisplayUpdate sizes the form, composes a
 * bitmap and hands it to SetLayerForm. Each successful forecast draw rebuilds the map from icon
 * rectangles to indications that mouse movement uses for tooltips. A timer refetches periodically,
 * and NeedRefresh refetches only when the station or the date has changed; otherwise it just
 * redraws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Drawing.Text;
using System.Drawing.Imaging;
using BelroFen.Kernel;
using BelroFen.GUI;

namespace BelroFen
{
    /// <summary>
    /// Uses base-class members seen here, such as objSetting, objSkin, menuIconRect, closeIconRect,
    /// tickCount, isMouseIn, SetLayerForm, InitPosition and the static forms registry.
    /// </summary>
    public class FormWeather : BelroFen.GUI.FormParent
    {
        #region Defines

        /// <summary>
        /// Holds ObjWeathers keyed by date; GetWeather fills it on the worker thread, and the
        /// drawing code reads it on the UI thread.
        /// </summary>
        private WeatherAnalyzer objWeatherAnalyzer;
        /// <summary>
        /// The last indication the tooltip was set for; together with oldRect it stops SetToolTip
        /// from running on every mouse move over the same icon.
        /// </summary>
        private WeatherAnalyzer.WeatherIndication old;

        /// <summary>
        /// Maps each drawn icon's rectangle to its indication; DrawWeather_Success clears and
        /// refills it, and Form_MouseMove hit-tests against it.
        /// </summary>
        private Dictionary<Rectangle, WeatherAnalyzer.WeatherIndication> weatherImage = new Dictionary<Rectangle, WeatherAnalyzer.WeatherIndication>();
        /// <summary>
        /// Left x of the first forecast column, set by Heightcalculation as (background width -
        /// text width) / 2; for example, with width 300 and TextMaxWidth 250 it is 25.
        /// </summary>
        int pointX;
        private Rectangle oldRect = new Rectangle();
        /// <summary>
        /// Temperature Font
        /// </summary>
        private Font todayTemperFont;

        /// <summary>
        /// Location Font
        /// </summary>
        private Font locationFont;

        /// <summary>
        /// Hi/Low temperature font
        /// </summary>
        private Font temperatureFont;

        /// <summary>
        /// All four fonts are rebuilt from the skin in Heightcalculation, so DisplayUpdate must
        /// call it before any drawing that uses them.
        /// </summary>
        private Font weekdayFont;

        /// <summary>
        /// Station and cityName are copied from settings at the start of each fetch; NeedRefresh
        /// compares station with the current setting, and cityName is the label that gets drawn.
        /// </summary>
        private string station;
        private string cityName;


        /// <summary>
        /// Converts between hours and the timer's millisecond interval: 3 sets 10,800,000 ms. The
        /// getter truncates, so 5,400,000 ms reads back as 1. Timer.Interval rejects values below
        /// 1, and any value above 596 exceeds int range when multiplied.
        /// </summary>
        public int TimeToRefresh                                //in hour
        {
            get { return timerSyncWeather.Interval / 3600 / 1000; }
            set { timerSyncWeather.Interval = value * 3600 * 1000; }
        }

        /// <summary>
        /// Today plus the forecast columns; the layout divides by predictDays - 1, so this must
        /// stay above 1.
        /// </summary>
        int predictDays = 6;
        /// <summary>
        /// Set on every DisplayUpdate; NeedRefresh refetches when this date differs from today,
        /// which catches a change of day.
        /// </summary>
        DateTime lastDrawTime = DateTime.Now;
        #endregion


        /// <summary>
        /// Registers the form in the shared forms dictionary under its Name; Dictionary.Add throws
        /// if that key is already present.
        /// </summary>
        public FormWeather()
        {
            InitializeComponent();
            // The analyzer is created from the weather image file and data path in the shared
            // settings before any fetch can run.
            objWeatherAnalyzer = WeatherAnalyzer.InitWeatherAnalyzerObj(BelroFen.GUI.FormParent.objSetting.WeatherImgFilename, BelroFen.GUI.FormParent.objSetting.AppDataPath);
            BelroFen.GUI.FormParent.forms.Add(this.Name, this);
        }

        /// <summary>
        /// Same setup as the parameterless constructor, plus an owner form.
        /// </summary>
        public FormWeather(FormParent owner)
        {
            InitializeComponent();
            objWeatherAnalyzer = WeatherAnalyzer.InitWeatherAnalyzerObj(BelroFen.GUI.FormParent.objSetting.WeatherImgFilename, BelroFen.GUI.FormParent.objSetting.AppDataPath);
            BelroFen.GUI.FormParent.forms.Add(this.Name, this);
            this.Owner = owner;
        }

        #region Events
        #region Form events
        /// <summary>
        /// The first fetch passes false; the timer and the Refresh menu pass true, and DoWork
        /// forwards this value to GetWeather as isToday. The interval is set from settings before
        /// the timer starts.
        /// </summary>
        protected override void Form_Load(object sender, EventArgs e)
        {
            toolTipWeather.UseAnimation = true;

            bkgrdWorkWeather.RunWorkerAsync(false);

            TimeToRefresh = BelroFen.GUI.FormParent.objSetting.ObjWeather.hours;
            timerSyncWeather.Start();
        }

        protected override void Form_MouseClick(object sender, MouseEventArgs e)
        {
            base.Form_MouseClick(sender, e);
            // Left clicks are hit-tested against the menu and close icons drawn by DrawMenuButton.
            if (e.Button == MouseButtons.Left)
            {
                if (menuIconRect.Contains(e.Location))
                {
                    contextMenuStripRightClick.Show(this, e.Location);
                }
                else if (closeIconRect.Contains(e.Location))
                {
                    // Hiding works by storing the display flag and redrawing: DisplayUpdate passes
                    // DisplayWeather to SetLayerForm.
                    BelroFen.GUI.FormParent.objSetting.StoreDisplay("DisplayWeather", false);
                    NeedRefresh();
                }
            }
        }

        protected override void Form_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.Form_MouseDoubleClick(sender, e);
        }

        protected override void Form_MouseDown(object sender, MouseEventArgs e)
        {
            base.Form_MouseDown(sender, e);
            // Items that lead to a refresh are disabled while a fetch is running. The lock item is
            // shown checked when the windows are not movable.
            if (e.Button == MouseButtons.Right)
            {
                if (bkgrdWorkWeather.IsBusy)
                {
                    refreshToolStripMenuItem.Enabled = false;
                    changeLocationToolStripMenuItem.Enabled = false;
                }
                else
                {
                    refreshToolStripMenuItem.Enabled = true;
                    changeLocationToolStripMenuItem.Enabled = true;
                }

                if (BelroFen.GUI.FormParent.objSetting.ObjAppearanceSetting.Movable)
                {
                    lockAllToolStripMenuItem.CheckState = CheckState.Unchecked;
                }
                else
                {
                    lockAllToolStripMenuItem.CheckState = CheckState.Checked;
                }

                contextMenuStripRightClick.Show(this, e.Location);
            }
        }

        /// <summary>
        /// When the cursor enters an icon rectangle, the tooltip shows that indication's
        /// Description, or its WeatherName if the description is null or empty. The tooltip is set
        /// again only when the indication or rectangle changes. Leaving every rectangle leaves the
        /// last tooltip in place.
        /// </summary>
        protected override void Form_MouseMove(object sender, MouseEventArgs e)
        {
            base.Form_MouseMove(sender, e);
            foreach (var item in weatherImage)
            {
                if (item.Key.Contains(e.Location))
                {
                    if (old != item.Value || oldRect != item.Key)
                    {
                        if (item.Value.Description != null && item.Value.Description!="")
                        {
                            toolTipWeather.SetToolTip(this, item.Value.Description);
                        }
                        else
                        {
                            toolTipWeather.SetToolTip(this, item.Value.WeatherName);
                        }
                        
                        old = item.Value;
                        oldRect = item.Key;
                    }
                }
            }
        }

        protected override void Form_MouseUp(object sender, MouseEventArgs e)
        {
            base.Form_MouseUp(sender, e);
        }

        /// <summary>
        /// Redraws on entry so the form can change its look while the mouse is inside.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            DisplayUpdate();
        }

        /// <summary>
        /// Polls the cursor to detect that it has left. Nothing happens while the context menu is
        /// open or the cursor is inside the bounds (left and top inclusive, right and bottom
        /// exclusive).
        /// </summary>
        protected override void timerMouseLeave_Tick(object sender, EventArgs e)
        {
            Point mousePoint = Control.MousePosition;

            if (contextMenuStripRightClick.Visible)
            {
                return;
            }

            if (mousePoint.X >= Location.X &&
                mousePoint.X < Location.X + Width &&
                mousePoint.Y >= Location.Y &&
                mousePoint.Y < Location.Y + Height)
            {
                return;
            }

            // The cursor must be seen outside on two ticks: the first raises tickCount to 1, and
            // the second resets it, marks the mouse as out, stops the timer and redraws.
            if (tickCount > 0)       //mouse is out of main frame
            {
                tickCount = 0;
                isMouseIn = false;
                timerMouseLeave.Stop();
                timerMouseLeave.Enabled = false;
                DisplayUpdate();
            }
            else
            {
                tickCount++;
            }
        }

        #endregion

        /// <summary>
        /// Keeps the refresh interval in step with settings, then refetches only when the station
        /// setting changed or the last draw was on an earlier day; otherwise it only redraws.
        /// </summary>
        protected override void NeedRefresh()
        {
            // The getter truncates to whole hours, so the comparison is in whole hours.
            if (TimeToRefresh != BelroFen.GUI.FormParent.objSetting.ObjWeather.hours)
            {
                TimeToRefresh = BelroFen.GUI.FormParent.objSetting.ObjWeather.hours;
            }
            if (station != BelroFen.GUI.FormParent.objSetting.ObjWeather.station || lastDrawTime.Date != DateTime.Now.Date)
            {
                // CancelAsync throws if the worker does not support cancellation; the empty catch
                // absorbs that.
                try
                {
                    if (bkgrdWorkWeather.IsBusy)
                    {
                        bkgrdWorkWeather.CancelAsync();
                    }
                }
                catch { }

                // RunWorkerAsync throws while the worker is busy, so this loop pumps messages
                // until the running fetch finishes; its completion handler may redraw during the
                // wait.
                while (bkgrdWorkWeather.IsBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                bkgrdWorkWeather.RunWorkerAsync(false);
            }
            else
            {
                DisplayUpdate();
            }
        }

        /// <summary>
        /// DisplayUpdate
        /// </summary>
        private void DisplayUpdate()
        {
            lastDrawTime = DateTime.Now;
            Height = Heightcalculation();

            // The skin background is stretched to the skin width and computed height, using the
            // four margins.
            Bitmap bitmap = BelroFen.Kernel.ImageProcessing.ImageZoom(objSetting.AppSkinPath +objSkin.ObjWetherForm.ObjBackground.Bitmap,
                objSkin.ObjWetherForm.ObjBackground.Width, Height,
                objSkin.ObjWetherForm.ObjBackground.MarginLeft,
                objSkin.ObjWetherForm.ObjBackground.MarginTop,
                objSkin.ObjWetherForm.ObjBackground.MarginRight,
                objSkin.ObjWetherForm.ObjBackground.MarginBottom);
            // The form takes the larger of the computed height and the bitmap's actual height.
            Height = (bitmap.Height > Height) ? bitmap.Height : Height;
            Width = objSkin.ObjWetherForm.ObjBackground.Width; 
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            // With no data, a "?" and a localized message are drawn instead of the forecast.
            if(objWeatherAnalyzer.ObjWeathers == null || objWeatherAnalyzer.ObjWeathers.Count <= 0)
            {
                DrawErrReport(graphics);
            }
            else
            {
                DrawWeather_Success(graphics);
            }

            DrawMenuButton(graphics, objSkin.ObjWetherForm);

            // The layered window copies the bitmap here, so the bitmap and graphics can be
            // disposed right after.
            SetLayerForm(bitmap, Width, Height, this,
                        objSetting.ObjGeneralSetting.DisplayWeather);

            bitmap.Dispose();
            graphics.Dispose();

            this.InitPosition();

            // ArrangeWindows runs only while isFirstRun is set.
            if (isFirstRun)
            {
                ArrangeWindows();
            }
        }

        /// <summary>
        /// Heightcalculation
        /// </summary>
        /// <returns></returns>
        private int Heightcalculation()
        {
            int height = 0;
            Image today = null;
            try
            {
                today = BelroFen.Kernel.ImageProcessing.LoadImage(objSetting.AppDataPath + "img\\defaulticon\\" + "CloudyLightPartly.png");
                height += today.Height * 2 / 3;
            }
            catch
            {
                // If the reference icon can't be loaded, 85 pixels replaces the first term, and
                // the second term falls back to TextMaxWidth / 5.
                height += 85;
            }
            // The text area width is the smaller of TextMaxWidth and the background width.
            int width = objSkin.ObjWetherForm.ObjBackground.TextMaxWidth > objSkin.ObjWetherForm.ObjBackground.Width ? objSkin.ObjWetherForm.ObjBackground.Width : objSkin.ObjWetherForm.ObjBackground.TextMaxWidth;
            pointX = (objSkin.ObjWetherForm.ObjBackground.Width - width) / 2;
            todayTemperFont = CFont.ToFont(objSkin.ObjWetherForm.TodayTemperature);
            locationFont = CFont.ToFont(objSkin.ObjWetherForm.CityName);
            temperatureFont = CFont.ToFont(objSkin.ObjWetherForm.Temperature);
            weekdayFont = CFont.ToFont(objSkin.ObjWetherForm.WeekdayName);
            if (today != null)
            {
                height += today.Height * objSkin.ObjWetherForm.ObjBackground.TextMaxWidth / (predictDays-1) / today.Width;
            }
            else
            {
                height += objSkin.ObjWetherForm.ObjBackground.TextMaxWidth / (predictDays-1);
            }
            // The string "22" is only a sample used to measure the line height of the weekday
            // font.
            height += TextRenderer.MeasureText("22", weekdayFont).Height;
            height += 30;
            height += objSkin.ObjWetherForm.VerticalSpace * 2;
            height += objSkin.ObjWetherForm.ObjBackground.BottomPadding;
            return height;
        }

        /// <summary>
        /// Draws a 28-point "?" in a 32-pixel-wide box at the left margin, then the localized
        /// message centered in a box TextMaxWidth wide. Any exception is logged and not rethrown.
        /// </summary>
        private void DrawErrReport(Graphics graphics)
        {
            try
            {
                var sf = new StringFormat();

                // this code makes sure that the text is centered in the form
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // create the rectangle that holds the bounds of the text

                Rectangle rc = new Rectangle(0, 0, 32, objSkin.ObjWetherForm.ObjBackground.MarginTop + 20);
                rc.X = objSkin.ObjWetherForm.ObjBackground.MarginLeft;

                graphics.DrawString("?",
                    new Font(objSkin.ObjWetherForm.WeekdayName.FontName, 28f, (FontStyle)objSkin.ObjWetherForm.WeekdayName.Style),
                    Brushes.White, rc, sf);

                RectangleF rc1 = ClientRectangle;
                // The client height grows by MarginTop - MarginBottom - 20; for example, 30 and 10
                // give no change.
                rc1.Height += objSkin.ObjWetherForm.ObjBackground.MarginTop - objSkin.ObjWetherForm.ObjBackground.MarginBottom - 20;
                rc1.X = objSkin.ObjWetherForm.ObjBackground.MarginLeft;
                rc1.Width = objSkin.ObjWetherForm.ObjBackground.TextMaxWidth;
                graphics.DrawString(Languages.FmtResString("formWeatherDrawText1"), 
                    new Font(objSkin.ObjWetherForm.WeekdayName.FontName, 10f, FontStyle.Bold),
                    new SolidBrush(Color.White), rc1, sf);
            }catch(Exception e)
            {
                SysLog.AddLog("Draw error report of get weather: " + e.Message);
            }
        }

        /// <summary>
        /// Draw weather information
        /// </summary>
        private void DrawWeather_Success(Graphics graphics)
        {
            try
            {
                weatherImage.Clear();
                int y = 0;
                int vSpace = objSkin.ObjWetherForm.VerticalSpace;
                // tpY is the baseline of the header: today's icon ends there, and the forecast
                // rows start below it.
                int tpY = objSkin.ObjWetherForm.ObjBackground.Offset.Y + vSpace / 2 + locationFont.Height + todayTemperFont.Height;
                //draw weather
                Image img = BelroFen.Kernel.ImageProcessing.LoadImage(objWeatherAnalyzer.ObjWeathers[DateTime.Today].ImgFilename);
                Size imgSize = objSkin.ObjWetherForm.TodayWeatherSize;
                // Today's icon sits at x 0 with its bottom edge on tpY.
                Rectangle Rect = new Rectangle(0, tpY - imgSize.Height, imgSize.Width, imgSize.Height);
                graphics.DrawImage(img, Rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                weatherImage.Add(Rect, objWeatherAnalyzer.ObjWeathers[DateTime.Today]);
                y += imgSize.Height * 3/ 4 + vSpace;


                //draw temperature
                int width = objSkin.ObjWetherForm.ObjBackground.TextMaxWidth > objSkin.ObjWetherForm.ObjBackground.Width ? objSkin.ObjWetherForm.ObjBackground.Width : objSkin.ObjWetherForm.ObjBackground.TextMaxWidth;
                int columnWidth = width / (predictDays - 1);
                int locationSizeHeight = (TextRenderer.MeasureText("22", locationFont)).Height;
                int todayTemperSizeHeight = (TextRenderer.MeasureText("22", temperatureFont)).Height;
                // Builds "high°/low°" in Celsius or Fahrenheit according to the setting, for
                // example "25°/18°".
                string msg = objSetting.ObjWeather.Centigrade ? objWeatherAnalyzer.ObjWeathers[DateTime.Today].HighTemperatureC.ToString() + "°" + "/" + objWeatherAnalyzer.ObjWeathers[DateTime.Today].LowTemperatureC.ToString() + "°" : objWeatherAnalyzer.ObjWeathers[DateTime.Today].HighTemperatureF.ToString() + "°" + "/" + objWeatherAnalyzer.ObjWeathers[DateTime.Today].LowTemperatureF.ToString() + "°";
                // The x value right-aligns the text on the right edge of the text area, (Width +
                // width) / 2; with 300 and 250 that edge is 275. The Y computed here is replaced
                // on the next line.
                Point msgLocation = new Point((objSkin.ObjWetherForm.ObjBackground.Width + width) / 2 - (TextRenderer.MeasureText(msg, todayTemperFont)).Width, y - todayTemperSizeHeight*3 - (TextRenderer.MeasureText(msg, locationFont)).Height);
                msgLocation.Y = tpY - locationSizeHeight - todayTemperSizeHeight - vSpace;
                // The city name is right-aligned 3 pixels further left, directly under the
                // temperature line.
                Point locationNameLocation = new Point((objSkin.ObjWetherForm.ObjBackground.Width + width) / 2 - TextRenderer.MeasureText(cityName, locationFont).Width - 3, msgLocation.Y + (TextRenderer.MeasureText(msg, todayTemperFont)).Height);
                graphics.DrawString(msg, todayTemperFont, new SolidBrush(objSkin.ObjWetherForm.TodayTemperature.ToRGBColor()), msgLocation);
                graphics.DrawString(cityName, locationFont, new SolidBrush(objSkin.ObjWetherForm.CityName.ToRGBColor()), locationNameLocation);

                int imgSizeWidth = columnWidth;
                img.Dispose();

                // The localized names are split on commas and indexed by DayOfWeek, where Sunday
                // is 0, so each resource must list seven names starting with Sunday. The calendar
                // skin's UseShort setting chooses between short and middle names.
                string[] ShortDayOfWeekNames = Languages.FmtResString("ShortDayOfWeekNames").Split(new string[] { "," }, StringSplitOptions.None);
                if (!objSkin.ObjCalendarForm.ObjWeekDay.UseShort)
                {
                    ShortDayOfWeekNames = Languages.FmtResString("MiddleDayOfWeekNames").Split(new string[] { "," }, StringSplitOptions.None);
                }
                // Column i shows the day i + 1 days ahead and starts at pointX + columnWidth * i;
                // with width 250 each column is 50 pixels wide, so i = 2 starts at pointX + 100.
                for (int i = 0; i < (predictDays - 1); i++)
                {
                    string str = ShortDayOfWeekNames[(int)DateTime.Today.AddDays(i + 1).DayOfWeek];
                    SizeF strSize = TextRenderer.MeasureText(str, weekdayFont);

                    #region Draw weekday
                    // The weekday is centered in its column by an offset of (columnWidth -
                    // textWidth) / 2.
                    graphics.DrawString(str, weekdayFont, new SolidBrush(objSkin.ObjWetherForm.WeekdayName.ToRGBColor()),
                        new PointF(pointX + ((imgSizeWidth * i) + ((imgSizeWidth - strSize.Width) / 2)), tpY + vSpace / 2));
                    #endregion

                    #region Draw weather icon
                    strSize = TextRenderer.MeasureText(str, weekdayFont);
                    // The icon shares the weekday's left offset. It is half a column tall, plus 3
                    // pixels wider, and sits below the weekday row; a 50-pixel column gives 28x25.
                    Rectangle objRectImg = new Rectangle(pointX + (imgSizeWidth * i) + (((int)(imgSizeWidth - strSize.Width)) / 2), tpY + vSpace + weekdayFont.Height + vSpace / 2,
                        (imgSizeWidth / 2), (imgSizeWidth / 2));
                    objRectImg.Width += 3;
                    objRectImg.Offset(0, 0);

                    img = BelroFen.Kernel.ImageProcessing.LoadImage(objWeatherAnalyzer.ObjWeathers[DateTime.Today.AddDays(i + 1)].ImgFilename);
                    graphics.DrawImage(img, objRectImg, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    // Registered so that Form_MouseMove can show this day's tooltip.
                    weatherImage.Add(objRectImg, objWeatherAnalyzer.ObjWeathers[DateTime.Today.AddDays(i + 1)]);
                    img.Dispose();
                    #endregion

                    #region Draw temperature
                    msg = (objSetting.ObjWeather.Centigrade ? objWeatherAnalyzer.ObjWeathers[DateTime.Today.AddDays(i + 1)].HighTemperatureC : objWeatherAnalyzer.ObjWeathers[DateTime.Today.AddDays(i + 1)].HighTemperatureF).ToString();
                    msg += "°";
                    // The high goes one vertical space below the icon, and the low goes a further
                    // 0.8 space plus the weekday text height below that.
                    graphics.DrawString(msg, temperatureFont, new SolidBrush(objSkin.ObjWetherForm.Temperature.ToRGBColor()),
                                                     new PointF(pointX + ((imgSizeWidth * i) + ((imgSizeWidth - strSize.Width) / 2)), objRectImg.Bottom + vSpace));
                    msg = (objSetting.ObjWeather.Centigrade ? objWeatherAnalyzer.ObjWeathers[DateTime.Today.AddDays(i + 1)].LowTemperatureC : objWeatherAnalyzer.ObjWeathers[DateTime.Today.AddDays(i + 1)].LowTemperatureF).ToString();
                    msg += "°";
                    graphics.DrawString(msg, temperatureFont, new SolidBrush(objSkin.ObjWetherForm.Temperature.ToRGBColor()),
                        new PointF(pointX + (imgSizeWidth * i + ((imgSizeWidth - strSize.Width) / 2)), objRectImg.Bottom + 1.8f * vSpace + strSize.Height));
                    #endregion
                }
            }
            catch { }
        }
        #endregion


        #region Background process
        /// <summary>
        /// Runs on the worker thread. The station is stored before fetching, so NeedRefresh
        /// compares against what was last requested.
        /// </summary>
        private void bkgrdWorkWeather_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            bool isToday = (bool)e.Argument;
            station = BelroFen.GUI.FormParent.objSetting.ObjWeather.station;
            cityName = BelroFen.GUI.FormParent.objSetting.ObjWeather.cityname;
            objWeatherAnalyzer.GetWeather(BelroFen.GUI.FormParent.objSetting.ObjWeather.station,
                                            BelroFen.GUI.FormParent.objSetting.ObjWeather.cityname,
                                            BelroFen.GUI.FormParent.objSetting.ObjWeather.country,
                                            BelroFen.GUI.FormParent.objSetting.ObjWeather.citytype,
                                            isToday);
        }

        /// <summary>
        /// Redraws after every fetch that was not cancelled; if the fetch left no data,
        /// DisplayUpdate shows the error report.
        /// </summary>
        private void bkgrdWorkWeather_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                return;
            }

            DisplayUpdate();
        }
        #endregion

        #region Time
        /// <summary>
        /// Skips the tick while a fetch runs, because RunWorkerAsync throws when the worker is
        /// busy.
        /// </summary>
        private void timerSyncWeather_Tick(object sender, EventArgs e)
        {
            if (bkgrdWorkWeather.IsBusy)
            {
                return;
            }
            bkgrdWorkWeather.RunWorkerAsync(true);
        }

        /// <summary>
        /// Redraws once and stops itself; the designer sets its interval to 30 seconds.
        /// </summary>
        private void timerError_Tick(object sender, EventArgs e)
        {
            DisplayUpdate();
            timerError.Stop();
            timerError.Enabled = false;
        }
        #endregion

        #region Menu event
        /// <summary>
        /// Only acts on OK with a non-null selection whose station or city differs from the stored
        /// one (&amp;&amp; binds tighter than ||). When the store succeeds, every form is told to
        /// refresh its weather, which goes through NeedRefresh and sees the changed station.
        /// </summary>
        private void changeLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormLocationSelection objFormLocationSelection =
                    new FormLocationSelection(objSetting.AppCityFilename1, objSetting.AppCityFilename2);
            if (objFormLocationSelection.ShowDialog() == DialogResult.OK)
            {
                if (objFormLocationSelection.SelectedLocation != null &&
                    objFormLocationSelection.SelectedLocation.Station != objSetting.ObjWeather.station ||
                    objFormLocationSelection.SelectedLocation != null &&
                    objFormLocationSelection.SelectedLocation.City != objSetting.ObjWeather.cityname)
                {
                    // Any city type other than PUBLIC is stored as "us".
                    string citytype = objFormLocationSelection.SelectedLocation.CityType == FormLocationSelection.CityTypeIndex.PUBLIC ? "public" : "us";

                    if (objSetting.StoreLocation(objFormLocationSelection.SelectedLocation.City, objFormLocationSelection.SelectedLocation.Station, objFormLocationSelection.SelectedLocation.Country, citytype))
                    {
                        GUI.FormParent.ShouldRefresh(GUI.RefreshType.Weather);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a single settings window: it is created and shown when none exists, and activated
        /// otherwise.
        /// </summary>
        private void settingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (GUI.FormSetting.staticForm == null)
            {
                GUI.FormSetting.staticForm = new GUI.FormSetting();
                GUI.FormSetting.staticForm.Show();
            }
            else
            {
                GUI.FormSetting.staticForm.Activate();
            }
        }

        private void editSkinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (GUI.FormSkinEdit.staticForm == null)
            {
                GUI.FormSkinEdit.staticForm = new GUI.FormSkinEdit(3);
                GUI.FormSkinEdit.staticForm.Show();
            }
            else
            {
                GUI.FormSkinEdit.staticForm.Activate();
            }
        }

        /// <summary>
        /// Checked means locked. Clicking flips the stored Movable flag, and the check mark changes
        /// only if the store succeeds.
        /// </summary>
        private void lockAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lockAllToolStripMenuItem.CheckState == CheckState.Checked)
            {
                if (objSetting.StoreMovable(true))
                {
                    lockAllToolStripMenuItem.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                if (objSetting.StoreMovable(false))
                {
                    lockAllToolStripMenuItem.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Uses the same busy guard as the timer tick.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (bkgrdWorkWeather.IsBusy)
            {
                return;
            }
            bkgrdWorkWeather.RunWorkerAsync(true);
        }

        /// <summary>
        /// Same effect as clicking the close icon.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            objSetting.StoreDisplay("DisplayWeather", false);
            NeedRefresh();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bkgrdWorkWeather = new System.ComponentModel.BackgroundWorker();
            this.timerSyncWeather = new System.Windows.Forms.Timer(this.components);
            this.timerError = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripRightClick = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.changeLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSkinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lockAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipWeather = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStripRightClick.SuspendLayout();
            this.SuspendLayout();
            // 
            // bkgrdWorkWeather
            // 
            this.bkgrdWorkWeather.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgrdWorkWeather_DoWork);
            this.bkgrdWorkWeather.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkgrdWorkWeather_RunWorkerCompleted);
            // 
            // timerSyncWeather
            // 
            this.timerSyncWeather.Tick += new System.EventHandler(this.timerSyncWeather_Tick);
            // 
            // timerError
            // 
            this.timerError.Interval = 30000;
            this.timerError.Tick += new System.EventHandler(this.timerError_Tick);
            // 
            // contextMenuStripRightClick
            // 
            this.contextMenuStripRightClick.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this.contextMenuStripRightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeLocationToolStripMenuItem,
            this.toolStripSeparator1,
            this.lockAllToolStripMenuItem,
            this.settingToolStripMenuItem,
            this.editSkinToolStripMenuItem,
            this.toolStripSeparator2,
            this.refreshToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.contextMenuStripRightClick.Name = "contextMenuStripRightClick";
            this.contextMenuStripRightClick.Size = new System.Drawing.Size(179, 182);
            // 
            // changeLocationToolStripMenuItem
            // 
            this.changeLocationToolStripMenuItem.Name = "changeLocationToolStripMenuItem";
            this.changeLocationToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.changeLocationToolStripMenuItem.Text = Languages.FmtResString("formWeatherChangeLocationToolStripMenuItemText");
            this.changeLocationToolStripMenuItem.Click += new System.EventHandler(this.changeLocationToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            this.settingToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.settingToolStripMenuItem.Text = Languages.FmtResString("formWeatherSettingToolStripMenuItemText");
            this.settingToolStripMenuItem.Click += new System.EventHandler(this.settingToolStripMenuItem_Click);
            // 
            // editSkinToolStripMenuItem
            // 
            this.editSkinToolStripMenuItem.Name = "editSkinToolStripMenuItem";
            this.editSkinToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.editSkinToolStripMenuItem.Text = Languages.FmtResString("formWeatherEditSkinToolStripMenuItemText");
            this.editSkinToolStripMenuItem.Click += new System.EventHandler(this.editSkinToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(175, 6);
            // 
            // lockAllToolStripMenuItem
            // 
            this.lockAllToolStripMenuItem.Name = "lockAllToolStripMenuItem";
            this.lockAllToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.lockAllToolStripMenuItem.Text = Languages.FmtResString("formWeatherLockAllToolStripMenuItemText");
            this.lockAllToolStripMenuItem.Click += new System.EventHandler(this.lockAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(175, 6);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.refreshToolStripMenuItem.Text = Languages.FmtResString("formWeatherRefreshToolStripMenuItemText");
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(175, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.closeToolStripMenuItem.Text = Languages.FmtResString("formWeatherCloseToolStripMenuItemText");
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // FormWeather
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormWeather";
            this.ShowInTaskbar = false;
            this.Text = "FormWeather";
            this.contextMenuStripRightClick.ResumeLayout(false);
            this.ResumeLayout(false);
            this.SizeChanged += new System.EventHandler(this.FormWeather_SizeChanged);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker bkgrdWorkWeather;
        private System.Windows.Forms.Timer timerSyncWeather;
        private System.Windows.Forms.Timer timerError;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRightClick;
        private System.Windows.Forms.ToolStripMenuItem changeLocationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editSkinToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem lockAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTipWeather;

        /// <summary>
        /// Returns the window to Normal whenever its size changes, which undoes minimizing or
        /// maximizing.
        /// </summary>
        private void FormWeather_SizeChanged(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }
    }
}
