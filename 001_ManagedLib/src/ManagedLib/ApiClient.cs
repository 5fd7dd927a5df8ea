/*
 * Sends JSON requests over HTTP to a host that defaults to localhost, with an optional bearer
 * token and one optional custom header, all set through SetHost, SetToken and SetSecret. Each
 * GetJson, PostJson, PutJson or DeleteJson call goes through CallMethod, which builds a fresh
 * client from the current settings, blocks until the response arrives and returns the body as a
 * string. The response status is kept for GetLastHttpStatus. When an exception occurs, the status
 * is 500 and the error text is returned in place of a body. Any setter resets the status to 200.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace ManagedLib
{
    public class ApiClient
    {
        /// <summary>
        /// Resource paths are resolved against this base, so a base with a path part should end
        /// with a slash or its last segment is replaced.
        /// </summary>
        private string HostName = @"http://localhost/";
        private string TokenString;
        /// <summary>
        /// Expected as a header name and a value separated by one tab, e.g. "Name\tValue"; text
        /// that does not split into exactly two parts adds no header.
        /// </summary>
        private string SecretString;
        private HttpStatusCode HttpStatus = HttpStatusCode.OK;

        private HttpClient GetClient()
        {
            // This is a process-wide setting, applied again on every call.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(HostName);

            if (!string.IsNullOrEmpty(TokenString))
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TokenString);

            if (!string.IsNullOrEmpty(SecretString))
            {
                var strings = SecretString.Split('\t');
                if (strings.Length == 2)
                    client.DefaultRequestHeaders.Add(strings[0], strings[1]);
            }

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return client;
        }

        public void SetHost(string hostname)
        {
            HttpStatus = HttpStatusCode.OK;
            HostName = hostname;
        }

        public void SetToken(string token)
        {
            HttpStatus = HttpStatusCode.OK;
            TokenString = token;
        }

        public void SetSecret(string secret)
        {
            HttpStatus = HttpStatusCode.OK;
            SecretString = secret;
        }

        private string CallMethod(HttpMethod method, string resource, string json)
        {
            HttpClient client = null;
            try
            {
                client = GetClient();

                HttpRequestMessage request = new HttpRequestMessage(method, resource);
                // Content is attached for any method, including GET and DELETE, whenever json is
                // non-empty.
                if (!string.IsNullOrEmpty(json))
                    request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                // A non-success status does not throw; its body is returned with that status
                // recorded. Transport failures surface from Result as AggregateException and reach
                // the first catch.
                HttpResponseMessage response = client.SendAsync(request).Result;
                HttpStatus = response.StatusCode;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (AggregateException ex)
            {
                var msg = Helper.ErrorMsg(ex);
                Logger.WriteMessage("api-call-method", msg);
                HttpStatus = HttpStatusCode.InternalServerError;
                return msg;
            }
            catch (Exception ex)
            {
                var msg = Helper.ErrorMsg(ex);
                Logger.WriteMessage("api-call-method", msg);
                HttpStatus = HttpStatusCode.InternalServerError;
                return msg;
            }
            finally
            {
                // Each call creates and disposes its own client after the body has been read.
                if (client != null)
                    client.Dispose();
            }
        }

        public string GetJson(string resource, string json)
        {
            return CallMethod(HttpMethod.Get, resource, json);
        }

        public string PostJson(string resource, string json)
        {
            return CallMethod(HttpMethod.Post, resource, json);
        }

        public string PutJson(string resource, string json)
        {
            return CallMethod(HttpMethod.Put, resource, json);
        }

        public string DeleteJson(string resource, string json)
        {
            return CallMethod(HttpMethod.Delete, resource, json);
        }

        public int GetLastHttpStatus()
        {
            return (int)HttpStatus;
        }
    }
}
