/*
 * Builds declarative page layouts for the product information screen: one "Header" layout of four
 * one-line frames. Each frame pairs a localized title label with a text label bound into the
 * page's data source. The binding paths are written against ProductInfoViewData, so the page's
 * DataSource must be that type for the values to appear.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;

namespace Elnobex.SmartFlow.Workflows
{
    public static class Layouts
    {
        /// <summary>
        /// Resolved once, when this static field is initialised on first use of Layouts, so the IoC
        /// container must already have an IWorkflowResourceManager registered by then.
        /// </summary>
        private static readonly IWorkflowResourceManager ResourceManager = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();


        /// <summary>
        /// Returns a new list on every call, so one caller changing it does not affect another.
        /// </summary>
        public static List<LayoutDefinition> GetProductInfoLayouts()
        {
            List<LayoutDefinition> layouts = new List<LayoutDefinition>
            {
                new LayoutDefinition
                {
                    // This is the only layout returned; its frames appear in the order listed:
                    // reference, product, information, planned quantity.
                    LayoutName = "Header",
                    Templates = new List<ContentDefinition>
                    {
                        new ContentDefinition
                        {
                            // Each frame fills its "Title" view with static localized text and its
                            // "Text" view through a binding path. Here nameof builds the path
                            // "DataSource.Consignment.OrderRef", the consignment's order
                            // reference.
                            TemplateId = "OneLineFrame",
                            Views = new List<ViewDefinition>
                            {
                                new LabelDefinition
                                {
                                    ViewName = "Title",
                                    Text = ResourceManager.GetString("Reference")
                                },
                                new LabelDefinition
                                {
                                    ViewName = "Text",
                                    TextBindingPath = $"DataSource.{nameof(ProductInfoViewData.Consignment)}.{nameof(Data.SmartFlow.Consignment.OrderRef)}"
                                }
                            }

                        },
                        new ContentDefinition
                        {
                            TemplateId = "OneLineFrame",
                            Views = new List<ViewDefinition>
                            {
                                new LabelDefinition
                                {
                                    // Bound to "DataSource.ConsignmentDetail.NameText";
                                    // ConsignmentDetail is the consignment's first detail, so only
                                    // that one product is shown.
                                    ViewName = "Title",
                                    Text = ResourceManager.GetString("Product")
                                },
                                new LabelDefinition
                                {
                                    ViewName = "Text",
                                    TextBindingPath = $"DataSource.{nameof(ProductInfoViewData.ConsignmentDetail)}.{nameof(Data.SmartFlow.Detail.NameText)}"
                                }
                            }

                        },
                        new ContentDefinition
                        {
                            TemplateId = "OneLineFrame",
                            Views = new List<ViewDefinition>
                            {
                                new LabelDefinition
                                {
                                    // Reads InfoText from the same first detail.
                                    ViewName = "Title",
                                    Text = ResourceManager.GetString("Information")
                                },
                                new LabelDefinition
                                {
                                    ViewName = "Text",
                                    TextBindingPath = $"DataSource.{nameof(ProductInfoViewData.ConsignmentDetail)}.{nameof(Data.SmartFlow.Detail.InfoText)}"
                                }
                            }

                        },
                        new ContentDefinition
                        {
                            TemplateId = "OneLineFrame",
                            Views = new List<ViewDefinition>
                            {
                                new LabelDefinition
                                {
                                    // Binds PlannedQtyStr, a string member, so the label shows the
                                    // quantity as text without formatting here.
                                    ViewName = "Title",
                                    Text = ResourceManager.GetString("PlannedQuantity")
                                },
                                new LabelDefinition
                                {
                                    ViewName = "Text",
                                    TextBindingPath = $"DataSource.{nameof(ProductInfoViewData.ConsignmentDetail)}.{nameof(Data.SmartFlow.Detail.PlannedQtyStr)}"
                                }
                            }
                        }
                    }
                }
            };
            return layouts;
        }

    }
}
