/*
 * Extends the dialog base with wheel pickers whose touch effects follow the dialog's visibility.
 * Pickers made through CreateWheelPicker are recorded, get their touch effect added in OnShow and
 * have it removed in OnClose.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls.Shapes;
using ObbeNex.Controls;

namespace ObbeNex.Base
{
    public class CDialogBaseCtrlWithPicker : CDialogBaseCtrl
    {
        List<Controls.CWheelPicker> m_PickerList = new List<Controls.CWheelPicker>();

        public CDialogBaseCtrlWithPicker(string _Title, bool bEmbedInCScrollView = true) : base(_Title, bEmbedInCScrollView)
        {

        }

        /// <summary>
        /// Only pickers created here are tracked; a picker constructed directly never has its touch
        /// effect toggled.
        /// </summary>
        public Controls.CWheelPicker CreateWheelPicker(int _nCurIndex, Controls.CWheelPickerData _Data)
        {
            var _Result = new Controls.CWheelPicker(_nCurIndex, _Data);
            m_PickerList.Add(_Result);
            return _Result;
        }

        public override void OnClose()
        {
            base.OnClose();

            foreach (var picker in m_PickerList)
            {
                picker.RemoveTouchEffekt();
            }

        }

        public override void OnShow()
        {
            base.OnShow();

            foreach (var picker in m_PickerList)
            {
                picker.AddTouchEffekt();
            }

        }

    }

}
