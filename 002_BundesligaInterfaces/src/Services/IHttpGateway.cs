/*
 * Contract for HTTP calls in try style. Each GET, POST or PUT returns the HTTP status code and
 * takes the content type and accepted media type per call. Where a TR is requested, the response
 * data comes back through an out parameter of that class. In the overloads that send a body, T is
 * the type of that request data.
 */
using System;
using System.Net;

namespace Bundesliga.Interfaces.Services
{
    public interface IHttpGateway
    {
        HttpStatusCode TryGet<TR>(Uri url, out TR responseData, string contentType, string acceptMediaType) where TR : class;
        HttpStatusCode TryPost(Uri url, string contentType, string acceptMediaType);
        HttpStatusCode TryGet<T, TR>(Uri url, T requestData, out TR responseData, string contentType, string acceptMediaType) where T : class where TR : class;
        HttpStatusCode TryPost<T, TR>(Uri url, T requestData, out TR responseData, string contentType, string acceptMediaType) where T : class where TR : class;
        HttpStatusCode TryPost<T>(Uri url, T requestData, string contentType, string acceptMediaType) where T : class;
        HttpStatusCode TryPut<T>(Uri url, T requestData, string contentType, string acceptMediaType) where T : class;
    }
}
