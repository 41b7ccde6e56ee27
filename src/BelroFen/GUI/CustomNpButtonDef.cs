using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI {
	#region IPreBtn Class
	/// <summary>
	/// 预定义PreBtn扩展成自己的类
	/// </summary>
	internal class CustomerPreBtn : CustomerBtn {
		
		/// <summary>
		/// 构造方法，接收FormSkinEdit专属的类型控件，再接收NpButton控件作为参数
		/// 这样CustomerPreBtn就同时了解到了FormSkinEdit与控件
		/// </summary>
		/// <param name="objForm">使用了host控件的窗体变量</param>
		/// <param name="objPreBtn">PreBtn控件</param>
        public CustomerPreBtn(FormSkinEdit objForm, NpButton objPreBtn) : base(objForm, objPreBtn) {}

        /// <summary>
        /// Always reports PreviousButton to the calendar handler, because the previous button
        /// exists only in the calendar style and needs no style check.
        /// </summary>
        protected override void Changed() {
            // 向CalendarAttrChanged方法传回表示与该类相应的控件类型的枚举值
            objForm.CalendarAttrChanged(FormSkinEdit.CalendarPropertyType.PreviousButton);
        }
	}
	#endregion
	
	#region INxtBtn Class
	/// <summary>
	/// 预定义NxtBtn扩展成自己的类
	/// 与IPreBtn一样的流程，只是目标属性于FormSkinEdit中的显示不一致，需要特别区分
	/// </summary>
	internal class CustomerNxtBtn : CustomerBtn {
		/// <summary>
		/// 构造方法，接收参数根IPreBtn类相同
		/// </summary>
		/// <param name="objForm">使用了host控件的窗体变量</param>
		/// <param name="objNxtBtn">NxtBtn控件</param>
        public CustomerNxtBtn(FormSkinEdit objForm, NpButton objNxtBtn) : base(objForm, objNxtBtn) {}

        /// <summary>
        /// Differs from CustomerPreBtn only in the enum value, NextButton, so FormSkinEdit can tell
        /// the two calendar buttons apart.
        /// </summary>
        protected override void Changed() {
            // 向CalendarAttrChanged方法传回表示与该类相应的控件类型的枚举值
            objForm.CalendarAttrChanged(FormSkinEdit.CalendarPropertyType.NextButton);
        }
	}
	#endregion
	
	#region IMenuBtn Class
	
	/// <summary>
	/// 预定义MenuBtn扩展成自己的类
	/// </summary>
	internal class CustomerMenuBtn : CustomerBtn {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="objForm">使用了host控件的窗体变量</param>
        /// <param name="objMenuBtn">MenuBtn控件</param>
        /// <param name="style">窗体来源的使用标志</param>
        public CustomerMenuBtn(FormSkinEdit objForm, NpButton objMenuBtn, string style): base(objForm, objMenuBtn) {
            this.style = style;
        }
        /// <summary>
        /// Each style goes to its own FormSkinEdit method with that method's own MenuButton enum
        /// value. The four enums are separate types, so one call cannot serve all styles.
        /// </summary>
        protected override void Changed() {
            // The == comparison on strings is ordinal and case-sensitive. "Calendar", an empty
            // string or null matches no branch, and the change then goes unreported.
            if (this.style == "calendar") {
                // 向CalendarAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.CalendarAttrChanged(FormSkinEdit.CalendarPropertyType.MenuButton);
            }
            else if (this.style == "event") {
                // 向EventAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.EventAttrChanged(FormSkinEdit.EventPropertyType.MenuButton);
            }
            else if (this.style == "todo") {
                // 向TodoAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.TodoAttrChanged(FormSkinEdit.TodoPropertyType.MenuButton);
            }
            else if (this.style == "weather") {
                // 向WeatherAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.WeatherAttrChanged(FormSkinEdit.WeatherPropertyType.MenuButton);
            }
        }
	}
	#endregion
	
	#region IExitBtn Class
	
	/// <summary>
	/// 预定义ExitBtn扩展成自己的类
	/// </summary>
	internal class CustomerExitBtn : CustomerBtn {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="objForm">使用了host控件的窗体变量</param>
        /// <param name="objExitBtn">ExitBtn控件</param>
        /// <param name="style">窗体来源的使用标志</param>
        public CustomerExitBtn(FormSkinEdit objForm, NpButton objExitBtn, string style): base(objForm, objExitBtn) {
            // As in CustomerMenuBtn, the stored style decides which form handler receives
            // ExitButton.
            this.style = style;
        }
        /// <summary>
        /// Uses the same four-way dispatch as CustomerMenuBtn.Changed, but passes each group's
        /// ExitButton value instead.
        /// </summary>
        protected override void Changed() {
            // An unmatched style falls through every branch, and the method then returns without
            // notifying objForm.
            if (this.style == "calendar") {
                // 向CalendarAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.CalendarAttrChanged(FormSkinEdit.CalendarPropertyType.ExitButton);
            }
            else if (this.style == "event") {
                // 向EventAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.EventAttrChanged(FormSkinEdit.EventPropertyType.ExitButton);
            }
            else if (this.style == "todo") {
                // 向TodoAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.TodoAttrChanged(FormSkinEdit.TodoPropertyType.ExitButton);
            }
            else if (this.style == "weather") {
                // 向WeatherAttrChanged方法传回表示与该类相应的控件类型的枚举值
                objForm.WeatherAttrChanged(FormSkinEdit.WeatherPropertyType.ExitButton);
            }
        }
	}
	#endregion
}
