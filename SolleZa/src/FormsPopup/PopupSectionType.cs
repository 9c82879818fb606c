/*
 * Names the sections of a popup, with NotSet as zero for none.
 */
using System;
using Xamarin.Forms;

namespace FormsPopup
{
    [Flags]
    public enum PopupSectionType
    {
        NotSet = 0,
        Border = 1,
        Backdrop = 2,
        Header = 3,
        Body = 4,
        Footer = 5,
    }
}
