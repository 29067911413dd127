/*
 * Base class for view models, covering the injected services, busy and title state, orientation
 * tracking, page life-cycle logging and orientation-dependent view creation. ViewModelParameter
 * bundles six services so a derived constructor forwards one object, and the base copies them into
 * protected properties with private setters. OnAppearing starts a timed logger event and
 * OnDisappearing completes it with the stored id, so the two are expected in that order. Every
 * life-cycle event is logged with common page properties built by one helper. GetView picks a view
 * type by orientation and fills its templates from the PageDefinition that PageFactory assigns.
 */
using Elnobex.Mobile.Core.Menu;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.Templates;
using System;
using System.Collections.Generic;
using System.Threading;
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Core.DataService;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core
{
    /// <summary>
    /// Carries the services a view model needs so derived classes forward a single argument; its
    /// public setters allow swapping a service before the view model is constructed.
    /// </summary>
    public class ViewModelParameter
    {
        public ViewModelParameter(
            IDataServiceProxy dataServiceProxy,
            INavigationService navigationService,
            IPageFactory pageFactory,
            IAlertService alertService,
            ILogger logger,
            ITemplateInserter templateInserter
        )
        {
            DataServiceProxy = dataServiceProxy;
            NavigationService = navigationService;
            PageFactory = pageFactory;
            AlertService = alertService;
            Logger = logger;
            TemplateInserter = templateInserter;
        }

        public IDataServiceProxy DataServiceProxy { get; set; }
        public INavigationService NavigationService { get; set; }
        public IPageFactory PageFactory { get; set; }
        public IAlertService AlertService { get; set; }
        public ILogger Logger { get; set; }
        public ITemplateInserter TemplateInserter { get; set; }
    }

    public class ViewModelBase : ObservableBase, IOrientationViewSelector
    {
        private bool _isBusy;
        private string _title;
        private Guid _displayEventId;
        private Orientation _orientation;

        /// <summary>
        /// The services are copied once, so later changes to the parameter object do not reach this
        /// view model.
        /// </summary>
        public ViewModelBase(ViewModelParameter parms)
        {
            DataServiceProxy = parms.DataServiceProxy;
            NavigationService = parms.NavigationService;
            PageFactory = parms.PageFactory;
            AlertService = parms.AlertService;
            Logger = parms.Logger;
            TemplateInserter = parms.TemplateInserter;
        }


        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // IsNotBusy is computed from the same field, so its change is raised only when
                // IsBusy actually changes value.
                if (SetProperty(ref _isBusy, value))
                {
                    OnPropertyChanged(nameof(IsNotBusy));
                }
            }
        }

        public bool IsNotBusy => !_isBusy;

        public Orientation Orientation
        {
            get => _orientation;
            set
            {
                // IsOrientationPortrait and IsOrientationLandscape are computed from this value
                // and need their own change notifications to refresh bindings.
                if (SetProperty(ref _orientation, value))
                {
                    OnPropertyChanged(nameof(Orientation));
                    OnPropertyChanged(nameof(IsOrientationPortrait));
                    OnPropertyChanged(nameof(IsOrientationLandscape));
                }
            }
        }

        public bool IsOrientationPortrait => Orientation == Orientation.Portrait;

        public bool IsOrientationLandscape => Orientation == Orientation.Landscape;

        public PageMenu Menu { get; set; }

        public PageDefinition PageDefinition { get; set; }

        protected ILogger Logger { get; private set; }

        protected IDataServiceProxy DataServiceProxy { get; private set; }

        protected INavigationService NavigationService { get; private set; }
        protected IPageFactory PageFactory { get; private set; }
        protected IAlertService AlertService { get; private set; }
        protected ITemplateInserter TemplateInserter { get; private set; }

        #region Life cycle methods

        public virtual void OnAppearing()
        {
            Logger.LogEvent("PageDisplayed", GetPageEventProperties("OnAppearing"));
            // The id is kept so OnDisappearing completes the same timed event; overrides should
            // call the base method to keep this pairing intact.
            _displayEventId = Logger.StartTimedEvent();
        }

        public virtual void OnDisappearing()
        {
            Logger.CompleteTimedEvent(_displayEventId, "PageDisplayed", GetPageEventProperties("OnDisappearing"));
        }

        public virtual void OnOrientationChanged(Orientation newOrientation)
        {
            var extraProperties = new Dictionary<string, object> { { "Orientation", newOrientation } };
            // The new orientation is assigned before logging, so bindings update first and the
            // event then records the value, e.g. Landscape, under the Orientation key.
            Orientation = newOrientation;
            Logger.LogEvent("OnOrientationChanged", GetPageEventProperties("OnOrientationChanged", extraProperties));
        }

        private Dictionary<string, object> GetPageEventProperties(string sourceEvent, Dictionary<string, object> extraProperties = null)
        {
            // Title is read when the event fires, so each record carries the title current at that
            // moment.
            var extendedProperties = new Dictionary<string, object>
            {
                { "SourceEvent", sourceEvent },
                { "Title", Title },
                { "ViewModel", GetType().Name },
                { "Culture", Thread.CurrentThread.CurrentCulture.Name }
            };
            if (extraProperties != null)
            {
                foreach (var extraPropertyKey in extraProperties.Keys)
                {
                    // Dictionary.Add throws on a duplicate key, so extra properties must not reuse
                    // SourceEvent, Title, ViewModel or Culture.
                    extendedProperties.Add(extraPropertyKey, extraProperties[extraPropertyKey]);
                }
            }
            return extendedProperties;
        }

        /// <summary>
        /// Do any actions you want to perform on this event here.
        /// Return true to trap this so that the Operating System does not also execute this event.
        /// Return false to not trap this event and the Operating System will also handle this event 
        /// </summary>
        public virtual bool OnBackButtonPressed()
        {
            Logger.LogEvent("OnBackButtonPressed", GetPageEventProperties("OnBackButtonPressed"));
            return false;
        }

        /// <summary>
        /// This method is fired if the user clicks on the blackout overlay of an expanded popup.
        /// </summary>
        public virtual bool OnBackgroundClicked()
        {
            Logger.LogEvent("OnBackgroundClicked", GetPageEventProperties("OnBackgroundClicked"));
            return false;
        }

        #endregion

        /// <summary>
        /// For example, Portrait instantiates portraitView and Landscape instantiates
        /// landscapeView, while any other value throws. Both types need a public parameterless
        /// constructor and must derive from ContentView, or the cast fails.
        /// </summary>
        public ContentView GetView(Orientation orientation, Type landscapeView, Type portraitView)
        {
            ContentView view;
            switch (orientation)
            {
                case Orientation.Portrait:
                    view = (ContentView)Activator.CreateInstance(portraitView);
                    break;
                case Orientation.Landscape:
                    view = (ContentView)Activator.CreateInstance(landscapeView);
                    break;
                default:
                    throw new ArgumentException($"Invalid orientation: {orientation}");
            }

            // Templates are inserted only when a page definition was assigned, so views on pages
            // built without one stay as constructed.
            if (PageDefinition != null)
            {
                TemplateInserter.InsertTemplates(view, PageDefinition.Layouts);
            }
            return view;
        }
    }
}
