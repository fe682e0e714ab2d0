/*
 * Holds display data for one wizard step; XWizard overwrites XWizar_StepState with Done, Current
 * or Disabled on each rebuild.
 */
using System.Drawing;

namespace PHR_MVVM.CustomComponents.XWizard
{
    public class XWizardItemModel
    {
        public Color XWizar_ItemBarColor {get; set;}
        public string XWizar_ItemImgSrc {get; set;}
        public Color XWizar_ItemLabelColor { get; set; }
        public string XWizar_ItemLabel { get; set; }
        public string XWizar_StepState { get; set; }
    }
}
