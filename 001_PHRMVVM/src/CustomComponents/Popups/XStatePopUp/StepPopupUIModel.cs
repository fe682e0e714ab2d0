/*
 * Data classes for a step popup: a message plus a list of steps, each with a title, an order
 * number and an icon model.
 */
using System.Collections.Generic;
using PHR_MVVM.Models;

namespace PHR_MVVM.CustomComponents.Popups.XStatePopUp
{
    public class StepPopupUIModel : BaseModel
    {
        public string PopUpMsg { get; set; }
        public List<StepModel> Steps { get; set; }
    }

    public class StepModel : BaseModel
    {
        public string Title { get; set; }
        public int StepOrder { get; set; }
        public DefaultImagesUIModel Icon { get; set; }

    }
}
