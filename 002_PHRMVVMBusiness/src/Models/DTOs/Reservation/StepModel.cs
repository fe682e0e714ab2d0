/*
 * Describes a popup message with an ordered list of steps, each step having a title, a StepOrder
 * number and an icon.
 */
using CustomActions.Common.Cache;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    /// <summary>
    /// StepOrder is a plain number; this class does not sort or validate the steps.
    /// </summary>
    public class StepModel
  {   

        public string Title { get; set; }
        public int StepOrder { get; set; }
        public DefaultImagesModel Icon { get; set; }
    }

    public class StepPopupDTOModel
    {
        public string PopUpMsg { get; set; }
        public List<StepModel> Steps { get; set; }
    }
}
