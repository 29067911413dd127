/*
 * Request body recording trailer seals captured on a journey. It reuses the response TrailerSeals
 * type for the seal values.
 */
using ResponseObjects = Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class InsertTrailerSealsBody
	{
		public int JourneyId { get; set; }

		public DateTime SealCaptureDateUtc { get; set; }

		public ResponseObjects.TrailerSeals TrailerSeals { get; set; }

		public int? JourneyDropId { get; set; } = null;

		/// <summary>
		/// Signatory and Signature default to null and go out as JSON null when they are not set.
		/// </summary>
		public string Signatory { get; set; } = null;

		public string Signature { get; set; } = null;
	}
}
