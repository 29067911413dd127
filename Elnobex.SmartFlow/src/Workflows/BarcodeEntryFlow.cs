/*
 * Builds a four-step barcode confirmation workflow. Scan completes the flow on a valid barcode,
 * while "NoScan" moves to Pin. A correct PIN leads to ManualEntry, and both barcode pages can open
 * Info when the info button is enabled. The constructor fills the caller's BarcodeEntryFlowData
 * from the delivery site visit's first consignment and passes that same object as DataSource to
 * Scan, Pin and ManualEntry, so all three share one state. Event triggers naming BarcodeEntryLogic
 * methods are attached to the NoScan result and to Pin's Default result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Workflows
{
    public class BarcodeEntryFlow : WorkflowBase
    {
        /// <summary>
        /// The parameterless constructor leaves this null, so BarcodeEntered throws until Data is
        /// assigned.
        /// </summary>
        public BarcodeEntryFlowData Data { get; set; }
        public int JourneyId { get; set; }
        public int JourneyDropId { get; set; }

        public DateTime StartDateTimeUtc { get; set; }

        public string BarcodeEntered
        {
            get => Data.BarcodeEntered;
            set => Data.BarcodeEntered = value;
        }

        public BarcodeEntryFlow()
        {
        }

        /// <summary>
        /// The three-argument form uses the site visit itself as the delivery site visit.
        /// </summary>
        public BarcodeEntryFlow(BarcodeEntryFlowData data, Journey journey, SiteVisit siteVisit) : this(data, journey, siteVisit, siteVisit)
        {
        }

        public BarcodeEntryFlow(BarcodeEntryFlowData data, Journey journey, SiteVisit siteVisit, SiteVisit deliverySiteVisit)
        {
            // Used only to look up the localised button and page texts below.
            var resourceManager = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();
            Data = data;

            JourneyId = journey.JourneyId;
            JourneyDropId = siteVisit.JourneyDropId;
            // Replaces any DeliverySiteVisit already on the passed data. It is dereferenced next
            // without a null check, so deliverySiteVisit, journey and siteVisit must all be
            // non-null.
            Data.DeliverySiteVisit = deliverySiteVisit;

            MenuTags = new[] { "Default", "JourneyInformation" };

            //product info
            if (Data.DeliverySiteVisit.Consignments != null && Data.DeliverySiteVisit.Consignments.Any())
            {
                // Only the first consignment and its first detail are used, so Details must hold
                // at least one entry or the indexer throws. With no consignments, these fields
                // keep whatever the passed data already held.
                Data.DeliveryConsignment = Data.DeliverySiteVisit.Consignments[0];
                Data.DeliveryDetail = Data.DeliveryConsignment.Details[0];
                // Joins the three info lines with CRLF. A null part becomes empty in the
                // concatenation, so "A", null, "C" gives "A\r\n\r\nC".
                Data.ProductInfo = Data.DeliveryDetail.Info1 + "\r\n" + Data.DeliveryDetail.Info2 + "\r\n" + Data.DeliveryDetail.Info3;
            }

            // The NoScan outcome moves to Pin and fires TriggerSendCalendarEntryStartAsync on the
            // way.
            ChangeStepStepResult noScanResult = new ChangeStepStepResult("Pin");
            noScanResult.EventTriggers.Add(new EventTrigger
            {
                EventHandler = new MethodInfo
                {
                    DeclaringType = typeof(BarcodeEntryLogic),
                    MethodName = nameof(BarcodeEntryLogic.TriggerSendCalendarEntryStartAsync)
                }
            });

            // The CommandParameter values "NoScan" and "InfoButton" match keys in the Scan and
            // ManualEntry Results dictionaries, so renaming one side without the other breaks that
            // pairing. Both button objects are reused on more than one page.
            var cancelBtn = new ButtonDefinition
            {
                Text = resourceManager.GetString("CantScan"),
                CommandBindingPath = "CompleteStepWithResultCommand",
                CommandParameter = "NoScan",
                StyleClass = "LegacyDeclineButton"
            };
            var infoBtn = new ButtonDefinition
            {
                Text = resourceManager.GetString("ViewAll"),
                CommandBindingPath = "CompleteStepWithResultCommand",
                CommandParameter = "InfoButton",
                StyleClass = "FlatButton"
            };

            //Get started
            AddStep(new Step
            {
                Id = "Scan",
                Title = Data.BarcodeScanPageTitle,
                ViewModelType = typeof(BarcodeValidationPageViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new CompleteFlowStepResult() },
                    { "NoScan", noScanResult },
                    { "InfoButton", new ChangeStepStepResult("Info") }
                },
                PageDefinition = new PageDefinition
                {
                    Buttons = Data.EnableInfoButton ? new List<ButtonDefinition> { cancelBtn, infoBtn } : new List<ButtonDefinition> { cancelBtn }
                },
                Config = new BarcodeValidationPageViewModel.BarcodeValidationPageConfig(Data.BarcodeScanPageHeader, Data.ValidBarcode, Data.BarcodeScanPageIncorrectScanMessage, false, false),
                DataSource = Data
            });

            // DataSource is built once, here, from the delivery site visit's first consignment, or
            // from null when there is none.
            AddStep(new Step
            {
                Id = "Info",
                Title = resourceManager.GetString("ProductDetails"),
                ViewModelType = typeof(EmptyPageViewModel),
                BackResult = new SetBackStepStepResult(),
                PageDefinition = new PageDefinition
                {
                    Layouts = Layouts.GetProductInfoLayouts()
                },
                DataSource = new ProductInfoViewData(Data.DeliverySiteVisit?.Consignments?.FirstOrDefault())
            });

            //Pin
            AddStep(new Step
            {
                Id = "Pin",
                Title = Data.PinPageTitle,
                ViewModelType = typeof(PinValidationViewModel),
                BackResult = new ChangeStepStepResult("Scan"),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new ChangeStepStepResult("ManualEntry") }
                },
                Config = new PinValidationViewModel.PinValidationConfig
                {
                    PromptText = Data.PinPageHeader,
                    InvalidText = resourceManager.GetString("InvalidPin")
                },
                DataSource = Data
            });

            // Steps.Last() reaches the Pin step's Default result, so this line depends on running
            // right after the Pin step is added. Adding another step before it would move the
            // TriggerSendCalendarEntryImportAsync trigger to that step.
            Steps.Last().Results["Default"].EventTriggers.Add(new EventTrigger
            {
                EventHandler = new MethodInfo
                {
                    DeclaringType = typeof(BarcodeEntryLogic),
                    MethodName = nameof(BarcodeEntryLogic.TriggerSendCalendarEntryImportAsync)
                }
            });

            // Shares the Scan page's view model and differs in header, in the two trailing config
            // flags, in a back result to Scan, and in having no NoScan outcome. With the info
            // button disabled, the page has no buttons at all.
            AddStep(new Step
            {
                Id = "ManualEntry",
                Title = Data.ManualBarcodeEntryPageTitle,
                ViewModelType = typeof(BarcodeValidationPageViewModel),
                BackResult = new ChangeStepStepResult("Scan"),
                Results = new Dictionary<string, StepResult>
                 {
                     { "Default", new CompleteFlowStepResult()},
                     { "InfoButton", new ChangeStepStepResult("Info") }
                 },
                PageDefinition = new PageDefinition
                {
                    Buttons = Data.EnableInfoButton ? new List<ButtonDefinition> { infoBtn } : new List<ButtonDefinition>()
                },
                Config = new BarcodeValidationPageViewModel.BarcodeValidationPageConfig(Data.ManualBarcodeEntryPageHeader, Data.ValidBarcode, Data.BarcodeScanPageIncorrectScanMessage, true, true),
                DataSource = Data
            });
        }

        /// <summary>
        /// Carries the caller's page texts and ValidBarcode in, receives BarcodeEntered from the
        /// pages, and gets its delivery fields filled by the flow constructor.
        /// </summary>
        public class BarcodeEntryFlowData
        {
            public string BarcodeScanPageTitle { get; set; }
            public string BarcodeScanPageHeader { get; set; }
            public string BarcodeScanPageIncorrectScanMessage { get; set; }
            public string PinPageTitle { get; set; }
            public string PinPageHeader { get; set; }
            public string ManualBarcodeEntryPageTitle { get; set; }
            public string ManualBarcodeEntryPageHeader { get; set; }
            public string ManualBarcodeEntryPageIncorrectBarcodeMessage { get; set; }
            public string BarcodeEntered { get; set; }
            public string ValidBarcode { get; set; }
            public string CalendarEntryTaskName { get; set; }
            public SiteVisit DeliverySiteVisit { get; set; }
            public Consignment DeliveryConsignment { get; set; }
            public Detail DeliveryDetail { get; set; }
            public string ProductInfo { get; set; }
            public bool EnableInfoButton { get; set; }
        }

        /// <summary>
        /// The constructor writes these ids as literals, so changing a constant here does not
        /// rename the step.
        /// </summary>
        public static class StepIds
        {
            public const string ScanStepId = "Scan";
            public const string PinStepId = "Pin";
            public const string ManualStepId = "ManualEntry";
            public const string InfoStepId = "Info";
        }
    }
}
