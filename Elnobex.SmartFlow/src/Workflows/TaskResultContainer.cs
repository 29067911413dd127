/*
 * Holds the outcome of a task: a completion flag, the signature captured when completing it, and
 * one result slot per activity of the task definition, created up front in the definition's
 * activity order.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Newtonsoft.Json;
using System.Collections.Generic;
using TaskDefinition = Elnobex.SmartFlow.Data.Tmc.TaskDefinition;

namespace Elnobex.SmartFlow.Workflows
{
    public class TaskResultContainer
    {
        public bool Complete { get; set; }

        public SignaturePageViewModel.SignatureResultContainer CompleteTaskSignatureResult { get; set; }

        public IList<ActivityResultContainer> ActivityResults { get; set; }

        public TaskResultContainer(TaskDefinition taskDefinition)
        {
            this.CompleteTaskSignatureResult = new SignaturePageViewModel.SignatureResultContainer();
            CreateActivityResultsList(taskDefinition);
        }

        private void CreateActivityResultsList(TaskDefinition taskDefinition)
        {
            // With a null definition or null Activities the count stays 0, and ActivityResults is
            // an empty list, never null.
            int count = 0;
            if (taskDefinition?.Activities != null)
            {
                count = taskDefinition.Activities.Count;
            }

            this.ActivityResults = new List<ActivityResultContainer>(count);

            if (count == 0)
            {
                return;
            }

            // Each slot copies only its activity's Id; for three activities the list gets three
            // entries whose Ids match them in order.
            for (int i = 0; i < count; i++)
            {
                if (taskDefinition?.Activities != null)
                {
                    this.ActivityResults.Add(new ActivityResultContainer()
                    {
                        Id = taskDefinition.Activities[i].Id,
                    });
                }
            }
        }
    }
}
