// The support dialog: the top bar's Support button opens it (UITopWidget.OnSupportBtnClick); it
// holds the address and message fields and the Apply and Cancel buttons of UISupportWidget.
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        static partial void BuildSupport(Canvas canvas, Transform panels)
        {
            var top = canvas.GetComponentInChildren<UITopWidget>(true);
            Button(top.MainUITopElements, "Support", top.OnSupportBtnClick);
            Button(top.OtherUITopElements, "Support", top.OnSupportBtnClick);
            // The widget sits on the dialog's element, which it hides on Cancel and after sending.
            var dialog = top.transform.Find("Support").gameObject;
            var support = dialog.AddComponent<UISupportWidget>();
            support.Set("_emailInput", Add<InputField>(support, "Email")).Set("_bodyInput", Add<InputField>(support, "Message"))
                .Set("_bodyMinSymbols", 0).Set("_bodyMaxSymbols", 500)
                .Set("_wrongInputColor", Color.red).Set("_normalInputColor", Color.white);
            top.Set("SupportWidget", support);
            Button(support, "Apply", support.OnSupportApplyBtnClick);
            Button(support, "Cancel", support.OnSupportCancelBtnClick);
        }
    }
}
