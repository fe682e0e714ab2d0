/*
 * Stores the event aggregator passed to the constructor and exposes it as a read-only property.
 * The class adds no other state or behaviour beyond its base type and interface.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;
using PHR_MVVM.ViewModels;
using Infrastructure.Interfaces;
using PHR_MVVM.Business.Models;
using AutoMapper;
using CustomActions.Common.Translation;
using Newtonsoft.Json;
using Prism.Events;

namespace PHR_MVVM.Managers
{
    public class ExposedDataMgr : NotifyPropertyChanged, IExposedDataMgr
    {
        #region ctr
        public ExposedDataMgr(IEventAggregator eventAggregator)
          
        {
            EventAggregator = eventAggregator;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Set only in the constructor, so it always holds the injected instance.
        /// </summary>
        public IEventAggregator EventAggregator { get; }
        #endregion
    }
}
