/*
 * Tests ApiClient against an HttpListener on a local port. One test checks that a PUT carries the
 * method, path, bearer token, secret header, content type and body to the server, and that the
 * response body and status come back to the caller. The other points the client at a port where
 * nothing listens and checks for status 500, a non-empty message, and an entry in the log file
 * that SCLineInit.Init set up.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ManagedLib.Tests
{
    public class ApiClientTests
    {
        [Fact]
        public void RequestArrivesAndAnswerComesBack()
        {
            int port = TempFolder.FreePort();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                // The server side runs on its own task because GetContext blocks until the
                // client's request arrives. The task returns the request fields joined with "|",
                // and server.Result waits for it, so the comparison sees what actually arrived.
                Task<string> server = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    HttpListenerRequest request = context.Request;
                    string seen = string.Join("|", request.HttpMethod, request.Url.AbsolutePath, request.Headers["Authorization"],
                        request.Headers["X-Secret"], request.ContentType, new StreamReader(request.InputStream).ReadToEnd());
                    byte[] body = Encoding.UTF8.GetBytes("{\"id\":7}");
                    context.Response.StatusCode = 201;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    return seen;
                });

                ApiClient client = new ApiClient();
                client.SetHost($"http://127.0.0.1:{port}/");
                client.SetToken("abc123");
                // The secret is one tab-separated string: the expected request shows the part
                // before the tab as the header name X-Secret and the part after it as the header's
                // value.
                client.SetSecret("X-Secret\tgeheim");

                Assert.Equal("{\"id\":7}", client.PutJson("api/artikel/7", "{\"name\":\"Käse\"}"));
                Assert.Equal(201, client.GetLastHttpStatus());
                // The token arrives prefixed with "Bearer ", and the JSON body, umlaut included,
                // is sent with a UTF-8 JSON content type.
                Assert.Equal("PUT|/api/artikel/7|Bearer abc123|geheim|application/json; charset=utf-8|{\"name\":\"Käse\"}", server.Result);
            }
        }

        [Fact]
        public void UnreachableHostGivesStatus500AndIsLogged()
        {
            using (TempFolder folder = new TempFolder())
            {
                SCLineInit.Init("mandant", 2026, folder.Path);
                try
                {
                    ApiClient client = new ApiClient();
                    // FreePort gives a port with no listener, so the connection is refused.
                    client.SetHost($"http://127.0.0.1:{TempFolder.FreePort()}/");

                    string message = client.GetJson("api/artikel", null);

                    Assert.Equal(500, client.GetLastHttpStatus());
                    Assert.NotEmpty(message);
                    string log = File.ReadAllText(folder.File("extension.log"));
                    Assert.Contains("api-call-method", log);
                    // Only the first line of the returned message, trimmed, is looked for in the
                    // log.
                    Assert.Contains(message.Split('\n')[0].Trim(), log);
                }
                finally
                {
                    // This runs in finally so the logging target set by Init is reset even when an
                    // assertion fails.
                    SCLineInit.LoggingFile = "";
                }
            }
        }
    }
}
