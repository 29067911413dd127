/*
 * Converts a workflow activity result container into the request-side ActivityResult. It copies
 * the id, parses the number text, picks single-line or multiline text and maps the completion
 * state to a nullable pass flag. A clause is attached only when clause results exist. Images given
 * as file paths are read, base64-encoded and handed to the file handler for deletion, so building
 * consumes those image files.
 */
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.IocContainer;
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Globalization;
using System.IO;
using ActivityResult = Elnobex.TMCRWSRequestMeta.Core.RequestObjects.ActivityResult;

namespace Elnobex.SmartFlow.Helpers
{
    public class ActivityResultBuilder : IActivityResultBuilder
    {
        public ActivityResult Build(ActivityResultContainer activityResultContainer)
        {
            if (activityResultContainer == null)
            {
                return null;
            }

            var activityResult = new ActivityResult
            {
                ActivityId = activityResultContainer.Id,
                Number = decimal.TryParse(activityResultContainer.Number, NumberStyles.Number, CultureInfo.CurrentCulture, out var number) ? number : (decimal?)null,
                Text = !string.IsNullOrEmpty(activityResultContainer.Text) ? activityResultContainer.Text : activityResultContainer.MultilineText,
                YesNo = activityResultContainer.YesNoSelection,
                Image = GetImageFromPath(activityResultContainer.Image)
            };

            switch (activityResultContainer.ActivityCompletion)
            {
                case ActivityCompletion.Passed:
                    activityResult.Passed = true;
                    break;
                case ActivityCompletion.Failed:
                    activityResult.Passed = false;
                    break;
                // Any completion other than Passed or Failed reports no verdict rather than a
                // failure.
                default:
                    activityResult.Passed = null;
                    break;
            }

            if (activityResultContainer.ClauseResults == null) return activityResult;

            activityResult.Clause = new Clause
            {
                Code = activityResultContainer.ClauseResults.ClauseCode,
                SubCode = activityResultContainer.ClauseResults.SubClauseCode,
            };

            // A clause without an image path is still returned, with its Image left unset.
            if (string.IsNullOrEmpty(activityResultContainer.ClauseResults.ImagePath)) return activityResult;

            activityResult.Clause.Image = GetImageFromPath(activityResultContainer.ClauseResults.ImagePath);
            return activityResult;
        }

        /// <summary>
        /// Given an image path, return the contents as base64 string, delete file.
        /// </summary>
        /// <param name="imagePath">Image path.</param>
        /// <returns>System.String.</returns>
        private string GetImageFromPath(string imagePath)
        {
            // Null or blank paths are passed through unchanged, so the result carries the same
            // empty or whitespace value.
            if (string.IsNullOrWhiteSpace(imagePath))
            {
                return imagePath;
            }

            var fileHandler = IoC.ServiceLocator.Resolve<IFileHandler>();
            // The bytes are read before deletion is requested; reading a path whose file is
            // already gone makes ReadAllBytes throw.
            var image = Convert.ToBase64String(File.ReadAllBytes(imagePath));
            fileHandler.DeleteFile(imagePath);
            return image;
        }
    }
}
