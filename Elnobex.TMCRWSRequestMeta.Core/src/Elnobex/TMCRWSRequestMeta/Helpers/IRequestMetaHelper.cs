using System.Collections.Generic;
using Elnobex.RequestMeta.Core;

namespace Elnobex.TMCRWSRequestMeta.Helpers
{
    /// <summary>
    ///     Factory for creating an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" />
    /// </summary>
    public interface IRequestMetaHelper
    {
        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the provided settings
        /// </summary>
        /// <param name="url">The absolute URL for the request</param>
        /// <param name="content">The content for the request</param>
        /// <param name="method">The <see cref="Method" /> to use</param>
        /// <typeparam name="TSuccessObject">The type of the object that will be returned if the request is successful</typeparam>
        /// <typeparam name="TUnsuccessfulObject">The type of the object that will be returned if the request is not successful</typeparam>
        /// <returns>The generated <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url,
            byte[] content, Method method);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the provided settings
        /// </summary>
        /// <param name="url">The absolute URL for the request</param>
        /// <param name="content">The content for the request</param>
        /// <param name="method">The <see cref="Method" /> to use</param>
        /// <typeparam name="TSuccessObject">The type of the object that will be returned if the request is successful</typeparam>
        /// <typeparam name="TUnsuccessfulObject">The type of the object that will be returned if the request is not successful</typeparam>
        /// <returns>The generated <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url,
            string content, Method method);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the provided settings
        /// </summary>
        /// <param name="url">The absolute URL for the request</param>
        /// <param name="content">The object to be serialized to form the request content</param>
        /// <param name="method">The <see cref="Method" /> to use</param>
        /// <typeparam name="TSuccessObject">The type of the object that will be returned if the request is successful</typeparam>
        /// <typeparam name="TUnsuccessfulObject">The type of the object that will be returned if the request is not successful</typeparam>
        /// <returns>The generated <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url,
            object content, Method method);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the provided settings
        /// </summary>
        /// <param name="url">The absolute URL for the request</param>
        /// <param name="content">The object to be serialized to form the request content</param>
        /// <param name="method">The <see cref="Method" /> to use</param>
        /// <param name="additionalHeaders">Any additional headers for the request</param>
        /// <typeparam name="TSuccessObject">The type of the object that will be returned if the request is successful</typeparam>
        /// <typeparam name="TUnsuccessfulObject">The type of the object that will be returned if the request is not successful</typeparam>
        /// <returns>The generated <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url,
            object content, Method method, IDictionary<string, string> additionalHeaders);
    }
}
