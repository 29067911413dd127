[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Printing.Droid.SmartPodPrintingDataProvider))]

namespace Elnobex.Mobile.Printing.Droid
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;
    using Android.App;
    using Android.Content;
    using Android.Database;
    using Elnobex.Mobile.IocContainer;
    using Elnobex.Mobile.Logging;
    using Elnobex.Mobile.Printing.Exceptions;
    using Elnobex.Mobile.Printing.Models;
    using Newtonsoft.Json;
    using LogLevel = Elnobex.Mobile.Logging.LogLevel;
    using Uri = Android.Net.Uri;

    /// <summary>
    /// A <see cref="IPrintingDataProvider"/> that can communicate with the SmartPodData application via a content provider.
    /// </summary>
    /// <remarks>
    /// NOTE: This class is excluded from code coverage because the code cannot be unit tested meaningfully.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class SmartPodPrintingDataProvider : IPrintingDataProvider
    {
        /// <summary>
        /// The authority for the SmartPodDataMobile content provider. No expected to be changed unless the data model changes.
        /// </summary>
        public const string ContentProviderAuthority = "com.elnobex.smartpod.mobileprinting";

        /// <summary>
        /// The recognised DataId for mock data used for debugging purposes.
        /// </summary>
        public const string MockDataId = "[MockDataId]";

        /// <summary>
        /// The PrintingInstance value for the mock data.
        /// </summary>
        private const string PrintingInstance = "Brarevo";

        /// <summary>
        /// A json string containing mock data that can be used for debugging purproses.
        /// </summary>
        private const string InitialMockDataJson = "{ \"PrinterAddress\": \"\", \"PrinterCultureName\": \"en_GB\", \"Instance\": \"[PRINTING_INSTANCE]\", \"Layout\": \"DeliveryReceipt\", \"Data\": RECEIPT_DATA }";

        private readonly ContentResolver _contentResolver;
        private readonly ILogger _logger;

        private string _currentMockDataJson = InitialMockDataJson;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartPodPrintingDataProvider"/> class.
        /// </summary>
        public SmartPodPrintingDataProvider()
        {
            _contentResolver = Application.Context.ContentResolver;
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        /// <summary>
        /// Retrieves an instance of the <see cref="PrintingModel"/> with the specified data Id.
        /// </summary>
        /// <param name="dataId">The unique Id for the required data held in the PrintingDataProvider.</param>
        /// <returns>An instance of the <see cref="PrintingModel"/> for the request.</returns>
        public PrintingModel GetPrintingModel(string dataId)
        {
            // A matching id reads the mock data from the embedded resource instead of querying the
            // content provider.
            if (dataId == MockDataId)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string resourceName = "Elnobex.Mobile.Printing.Droid.MockData-Brarevo.json";
                // If the resource name does not match an embedded resource, the stream is null and
                // the StreamReader constructor throws. This branch is not covered by the catch
                // below.
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (StreamReader reader = new StreamReader(stream))
                {
                    string mockReceiptData = reader.ReadToEnd();
                    // The raw file text is serialised as a JSON string literal, so RECEIPT_DATA is
                    // replaced by a quoted, escaped string and not by a nested object.
                    string embeddableMockReceiptData = JsonConvert.SerializeObject(mockReceiptData); //// Gives us just the double quotes to escape the string
                    // The placeholders exist only in the initial template. After SavePrintingModel
                    // or an earlier call replaces them, these Replace calls find nothing, so the
                    // saved or first-built model is returned.
                    _currentMockDataJson = _currentMockDataJson.Replace("RECEIPT_DATA", embeddableMockReceiptData).Replace("[PRINTING_INSTANCE]", PrintingInstance);
                }

                return JsonConvert.DeserializeObject<PrintingModel>(_currentMockDataJson);
            }

            ICursor cursor = null; //// We can't use the using clause here because Android's ICursor doesn't extend IDispose

            try
            {
                Uri contentProviderUri = this.GetContentProviderUriForDataId(dataId);
                cursor = _contentResolver.Query(contentProviderUri, null, null, null, null);

                // Exactly one row is required. Zero, several, or a null cursor is treated as a
                // failure and turns into a null return.
                if ((cursor == null) || (cursor.Count != 1))
                {
                    throw new PrintingDataProviderException($"Cursor returned {cursor?.Count} result");
                }

                cursor.MoveToFirst();
                // The row must contain a "value" column. If it is absent, GetColumnIndex returns
                // -1 and GetString throws, which also leads to null.
                string printingModelJson = cursor.GetString(cursor.GetColumnIndex("value"));
                return JsonConvert.DeserializeObject<PrintingModel>(printingModelJson);
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
                return null;
            }
            finally
            {
                // The cursor is closed on every path, including throws, after the row has been
                // read.
                cursor?.Close();
            }
        }

        /// <summary>
        /// Persists changes to the <see cref="PrintingModel"/> using the specifed data Id.
        /// </summary>
        /// <param name="dataId">The unique Id for the required data held in the PrintingDataProvider.</param>
        /// <param name="printingModel">The updated version of the <see cref="PrintingModel"/> to persist.</param>
        /// <returns>Returns true if the <see cref="PrintingModel"/> was updated successfully.</returns>
        public bool SavePrintingModel(string dataId, PrintingModel printingModel)
        {
            if (dataId == MockDataId)
            {
                // A mock save replaces the whole template in memory. Later mock reads deserialise
                // exactly this JSON, and nothing reaches the provider.
                _currentMockDataJson = JsonConvert.SerializeObject(printingModel);
                return true;
            }

            bool success = false;
            try
            {
                Uri contentProviderUri = this.GetContentProviderUriForDataId(dataId);

                ContentValues contentValues = new ContentValues();
                contentValues.Put("value", JsonConvert.SerializeObject(printingModel));
                int updateResult = _contentResolver.Update(contentProviderUri, contentValues, null, null);

                // Any row count other than exactly one is reported as failure and logged, even
                // though the update may have touched rows.
                if (updateResult != 1)
                {
                    throw new PrintingDataProviderException($"Unexpected return value from ContentResolver.SavePrintingModel: {updateResult}");
                }

                success = true;
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
            }

            return success;
        }

        private Uri GetContentProviderUriForDataId(string dataId)
        {
            // The dataId is inserted into the path without escaping, so any "/" in it adds extra
            // path segments.
            return Uri.Parse($"content://{ContentProviderAuthority}/{dataId}");
        }
    }
}
