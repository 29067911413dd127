namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	/// <summary>
	/// Request body that carries the consignment images under one property.
	/// </summary>
	public class ConsignmentImagesWrapper<T>
	{
		public ConsignmentImagesWrapper(T consignmentImages)
		{
			ConsignmentImages = consignmentImages;
		}

		public T ConsignmentImages { get; set; }
	}
}
