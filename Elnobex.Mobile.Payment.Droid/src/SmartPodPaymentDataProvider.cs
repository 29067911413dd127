/*
 * Loads and saves payment models as JSON through an Android content provider, with each record at
 * "sitevisit/{dataId}" under the shared authority. One reserved id bypasses the provider: on first
 * use its model comes from an embedded JSON resource, and it is then kept as a string that saves
 * overwrite. Later reads of that id return the last saved data for as long as this instance lives.
 * On the provider path, failures are logged at Error level and returned as null or false instead
 * of being thrown.
 */
using System;
using System.IO;
using System.Reflection;
using Android.Content;
using Android.Database;
using Android.Net;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Exceptions;
using Elnobex.Mobile.Payment.Model;
using Newtonsoft.Json;
using Debug = System.Diagnostics.Debug;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Payment.Droid.SmartPodPaymentDataProvider))]

namespace Elnobex.Mobile.Payment.Droid
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SmartPodPaymentDataProvider : IPaymentDataProvider
    {
        public const string ContentProviderAuthority = "com.elnobex.smartpod.mobilepayments";
        /// <summary>
        /// This value is matched with exact string equality. Any other id, including null, takes
        /// the provider path.
        /// </summary>
        public const string MockDataId = "[MockDataId]";
        /// <summary>
        /// Selects the embedded resource by name: 4 gives
        /// "Elnobex.Mobile.Payment.Droid.mockDataV4.json". Changing it requires an embedded
        /// resource with the matching name.
        /// </summary>
        private const int MockDataVersion = 4;
        /// <summary>
        /// Holds the reserved id's JSON. It is null until the first read or save, and each read
        /// deserializes it again, so callers never share one model object.
        /// </summary>
        private string _currentMockDataJson;

        private readonly ContentResolver _contentResolver;
        private readonly ILogger _logger;

        public SmartPodPaymentDataProvider()
        {
            _contentResolver = Android.App.Application.Context.ContentResolver;
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        /// <summary>
        /// On the provider path, the query must return exactly one row. A null cursor, no rows or
        /// several rows all raise an exception, which is logged and turned into null. The finally
        /// block closes the cursor on every exit.
        /// </summary>
        public PaymentModel GetPaymentModel(string dataId)
        {
            // For now IM have special Id for mock data used for testing.
            if (dataId == MockDataId)
            {
                // Once filled, by a read or a save, the cache stops the resource from being read
                // again.
                if (string.IsNullOrEmpty(_currentMockDataJson))
                {
                    var assembly = Assembly.GetExecutingAssembly();
                    // The file suffix will relate to the current mock data version
                    string mockDataResourceName = string.Format("Elnobex.Mobile.Payment.Droid.mockDataV{0}.json", MockDataVersion);
                    // This read sits outside the try block. If the resource cannot be opened, the
                    // exception reaches the caller instead of being logged.
                    var stream = assembly.GetManifestResourceStream(mockDataResourceName);
                    using (var reader = new StreamReader(stream))
                    {
                        _currentMockDataJson = reader.ReadToEnd();
                    }
                }
                return JsonConvert.DeserializeObject<PaymentModel>(_currentMockDataJson);
            }

            var cursor = null as ICursor;
            try
            {
                var url = GetContentProviderUriForDataId(dataId);
                cursor = _contentResolver.Query(url, null, null, null, null);
                if (cursor == null || cursor.Count != 1)
                    throw new PaymentDataProviderException($"Cursor returned {cursor?.Count} result");
                // A new cursor is positioned before its first row, so it must be moved before
                // GetString can read.
                cursor.MoveToFirst();
                
                // The whole model is stored as one JSON string in the "value" column.
                var jsonValue = cursor.GetString(cursor.GetColumnIndex("value"));
                return JsonConvert.DeserializeObject<PaymentModel>(jsonValue);
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
                return null;
            }
            finally
            {
                cursor?.Close();
            }
        }

        /// <summary>
        /// Saves for the reserved id always succeed and only replace the cached JSON. For any other
        /// id, the provider must report exactly one updated row; any other count is logged and
        /// returns false.
        /// </summary>
        public bool SavePaymentModel(string dataId, PaymentModel paymentModel)
        {
            // For now IM have special Id for mock data used for testing.
            if (dataId == MockDataId)
            {
                _currentMockDataJson = JsonConvert.SerializeObject(paymentModel);
                return true;
            }

            var savedSuccessfully = false;
            try
            {
                var uri = GetContentProviderUriForDataId(dataId);
                var values = new ContentValues();
                values.Put("value", JsonConvert.SerializeObject(paymentModel));
                var numberOfRecordsUpdated = _contentResolver.Update(uri, values, null, null);
                if (numberOfRecordsUpdated != 1)
                    throw new PaymentDataProviderException($"Unexpected return value from ContentResolver.SavePaymentModel: {numberOfRecordsUpdated}");
                savedSuccessfully = true;
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
            }
            return savedSuccessfully;
        }

        /// <summary>
        /// The id is inserted as-is, so "42" addresses the record at sitevisit/42.
        /// </summary>
        private Uri GetContentProviderUriForDataId(string dataId)
        {
            return Uri.Parse($"content://{ContentProviderAuthority}/sitevisit/{dataId}");
        }
    }
}
