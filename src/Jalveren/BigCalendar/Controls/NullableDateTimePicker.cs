using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Jalveren.BigCalendar.Controls
{
	/// <summary>
	/// DateTimePicker has no empty state of its own, so "empty" is shown by switching the base
	/// custom format to a literal text, with _isNull tracking which mode is active.
	/// </summary>
	[ComVisible(false)]
	public class NullableDateTimePicker : DateTimePicker {

		#region constructor

		public NullableDateTimePicker() {
			// The base format stays Custom for the control's whole life; the public Format only
			// chooses which pattern SetFormat writes into base.CustomFormat. It starts as Long,
			// the DateTimePicker default.
			base.Format = DateTimePickerFormat.Custom;
			_format = DateTimePickerFormat.Long;
			NullValue = " ";
		}

		#endregion constructor

		#region helpers

		private struct NMHDR {
			public IntPtr HwndFrom;
			public int IdFrom;
			public int Code;
		}
    
		#endregion helpers

		#region properties

		[Browsable(false)]
		[Bindable(true)]
		public object Value {
			get {
				// Callers get null while empty, so the property is object rather than DateTime.
				if (_isNull) {
					return null;
				}
				return base.Value;
			}
			set {
				// DBNull is accepted as well, so a data-bound null column also empties the
				// control.
				if (value==null || value==DBNull.Value) {
					SetToNullValue();
				}
					else {
					// Restores the date pattern before the assignment so the new date is never
					// shown with the null text.
					SetToDateTimeValue();
					// Unboxing throws InvalidCastException for any non-null object that is not a
					// DateTime.
					base.Value = (DateTime)value;
				}
			}
		}

		[TypeConverter(typeof(Enum))]
		[Browsable(true)]
		public DateTimePickerFormat Format {
			get {
				return _format;
			}
			set {
				_format = value;
				// While empty, the null text must stay in base.CustomFormat; the chosen format is
				// applied once the control leaves the null state.
				if (_isNull == false) {   
					SetFormat();
				}
				OnFormatChanged(EventArgs.Empty);
			}
		}
		[DefaultValue(" ")]
		public string CustomFormat {
			get {
                return this._customFormat;
			}
			set {
                this._customFormat = value;
				// Shown at once when it is the chosen format and a date is shown.
				if (_isNull == false && _format == DateTimePickerFormat.Custom) {
					SetFormat();
				}
			}
		}

		private string FormatAsString {
			get {
				return base.CustomFormat;
			}
			set {
				base.CustomFormat = value;
			}
		}


		[Category("Behavior")]
		[Description("The string used to display null values in the control")]
		[Browsable(true)]
		[DefaultValue(" ")]
		public string NullValue {
			get {
				return _nullValue;
			}
			set {
				_nullValue = value;
			}
		}
		#endregion
		#region overrides
		/// <summary>
		/// Turns the chosen format into a pattern from the current thread culture, because the base
		/// control always runs in Custom mode. Unknown values leave the pattern unchanged.
		/// </summary>
		private void SetFormat() {

			var ci = Thread.CurrentThread.CurrentCulture;
			var di = ci.DateTimeFormat;
			switch (_format) {
                case DateTimePickerFormat.Long:
                    { FormatAsString = di.LongDatePattern; return; }
                case DateTimePickerFormat.Short:
                    { FormatAsString = di.ShortDatePattern; return; }
                case DateTimePickerFormat.Time:
                    //time pattern doesn't include seconds so remove if found
                    { FormatAsString = di.ShortTimePattern.Replace(":ss", ""); return; }
                case DateTimePickerFormat.Custom:
                    { FormatAsString = CustomFormat; return; }
                default: { return; }
			}   //end switch
		}

		private void SetToNullValue() {
			_isNull = true;
			if (_nullValue == null || _nullValue == string.Empty) {
				// A single space keeps the field visually blank when no null text is set.
				base.CustomFormat = " ";
			}
		else {
			// Quotes make the text a literal, so letters in it are not read as date specifiers;
			// "None" becomes "'None'".
			base.CustomFormat = "'" + _nullValue + "'";
		} 
	}

  /// <summary>
  /// Does nothing unless empty. ValueChanged is raised through base so this does not re-enter the
  /// OnValueChanged override. The flag is cleared first so handlers reading Value get the date.
  /// </summary>
  private void SetToDateTimeValue() {
    if (_isNull) {               //ie. was a null value, but now user editing, so lets redisplay dtp
      SetFormat();
      _isNull = false;
      base.OnValueChanged(new EventArgs());  //this fires the event to the code behind
    }
  }

  private bool _isNull;           //private backing field to store state
  private string _nullValue;
  private DateTimePickerFormat _format;   //private backing variable to hold format type
  private string _customFormat;

		#endregion overrides
		#region events

		/// <summary>
		/// While blank, the native control can open its dropdown or change the date without going
		/// through the Value setter; these notifications switch back to showing the date before
		/// base handling.
		/// </summary>
		protected override void WndProc(ref Message m) {
			//this is a bit of a back door type hack to try to work out if the user has used the Keypad to change the value when the
			//  ui element is displaying as whitespace ie. nullvalue is true, so i can internally set to not null so controls update.
			if (_isNull == true && m.Msg == 78) {    //WM_NOTIFY
				// lParam points at the header shared by every WM_NOTIFY; the struct's field order
				// must match it.
				var s = (NMHDR)m.GetLParam(typeof(NMHDR));
				if (s.Code == -746 ||   //DTN_DROPDOWN
				  s.Code == -722) { //DTN_DATETIMECHANGE
					SetToDateTimeValue();
				}
			}
			base.WndProc(ref m);

		}
		protected override void OnKeyUp(KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				Value = null;
				OnValueChanged(EventArgs.Empty);
			}
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Any change of value first leaves the null state.
		/// </summary>
		protected override void OnValueChanged(EventArgs eventargs) {
			SetToDateTimeValue();
			base.OnValueChanged(eventargs);
		}

		#endregion events
	}
}
