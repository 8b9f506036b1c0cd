/*
 * Sends a SOAP request by HTTP POST and returns the response body as text. Before sending, the
 * payload is encoded as UTF-8 and each "$(" plus six hex digits plus ")" escape in it is replaced
 * by the three raw bytes it spells. The outcome of the exchange is passed to
 * Registra.RegistraAcesso together with gssn, operacao, versao and ambiente: the response text on
 * success, or the WebException message on failure, which is then rethrown. The optional log gets a
 * timestamped line at each stage.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace xentry2.utils
{
    public class Comunicacao
    {
        /// <summary>
        /// timeout is in milliseconds, as HttpWebRequest.Timeout takes it, and it is echoed to the
        /// log along with soapAction.
        /// </summary>
        public static String Transmite(String url, String soapAction, String soap, StreamWriter log, String gssn, String operacao, String ambiente, String versao, int timeout  )
        {
            String resp = null;
            try
            {
                if (log != null)
                    log.WriteLine("\r\n" + DateTime.Now.ToString() + " " + Thread.CurrentThread.Name + " Transmite() " + soapAction + " " + timeout);

                // ajusta request
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] data = encoding.GetBytes(soap);

                // o WS-Security espera UTF8, porem alguns backoffices geram windows-1252, e esse caractere nao eh valido no UTF8,
                // aqui procuramos por esses tipos de caracteres e os convertemos para UTF8
                byte[] convertido = new byte[data.Length];
                int tamanho = 0;
                for (int ib = 0; ib < data.Length; ib++)
                {
                    // Matches a 9-byte escape such as $(C3A7B1), and the bound keeps ib + 8 inside
                    // the array; those 9 bytes become 0xC3, 0xA7, 0xB1. Digits that are not hex
                    // make Convert.ToInt32 throw a FormatException, which the catch below does not
                    // handle, so it reaches the caller unreported.
                    if (ib < data.Length - 9 && data[ib] == '$' && data[ib + 1] == '(' && data[ib + 8] == ')')
                    {
                        String str = System.Text.Encoding.UTF8.GetString(data, ib + 2, 2);
                        int n1 = System.Convert.ToInt32(str, 16);
                        str = System.Text.Encoding.UTF8.GetString(data, ib + 4, 2);
                        int n2 = System.Convert.ToInt32(str, 16);
                        str = System.Text.Encoding.UTF8.GetString(data, ib + 6, 2);
                        int n3 = System.Convert.ToInt32(str, 16);

                        convertido[tamanho++] = (byte)n1;
                        convertido[tamanho++] = (byte)n2;
                        convertido[tamanho++] = (byte)n3;
                        // Together with the loop's own ib++, this skips all 9 bytes of the escape.
                        ib += 8; // avanca os 8 caracteres do codigo hexadecimal
                    }
                    else
                        convertido[tamanho++] = data[ib];
                }
                // Trims the buffer to tamanho, so ContentLength matches the bytes actually sent.
                data = new byte[tamanho];
                for (int ib = 0; ib < tamanho; ib++)
                    data[ib] = convertido[ib];

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Timeout = timeout;
                request.ContentType = "application/soap+xml; charset=UTF-8";
                // The action is wrapped in double quotes inside the header value.
                request.Headers.Add("SOAPAction", "\"" + soapAction + "\"");
                if (log != null)
                    log.WriteLine("\r\n" + DateTime.Now.ToString() + " " + Thread.CurrentThread.Name + " send " + data.Length);
                // ContentLength must be set before GetRequestStream opens the body.
                request.ContentLength = data.Length;

                Stream stream = request.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                // le resposta
                if (log != null)
                    log.WriteLine("\r\n" + DateTime.Now.ToString() + " " + Thread.CurrentThread.Name + " read...");
                // A non-success HTTP status makes GetResponse throw a WebException, which is
                // handled below.
                WebResponse response = request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());
                resp = reader.ReadToEnd();
                reader.Close();
                if (log != null)
                    log.WriteLine("\r\n" + DateTime.Now.ToString() + " " + Thread.CurrentThread.Name + " read(resposta) " + resp.Length);

                // Only a successful exchange reaches this call. The whole response is passed as
                // the message, and RegistraAcesso cuts it down to the text of a responseCode
                // element when one is present.
                Registra.RegistraAcesso(gssn, "xentry", (BancoDados.Tipo=='I'?"DMS SISDIA":"DMS APOLLO"), operacao, versao, ambiente, resp, log);
            }
            catch (System.Net.WebException ex)
            {
                // Reports the failure message before rethrowing; only WebException is reported,
                // other exceptions pass straight through. An error status's response is closed, so
                // its connection is freed.
                if (ex.Response != null) ex.Response.Close();
                Registra.RegistraAcesso(gssn, "xentry", (BancoDados.Tipo == 'I' ? "DMS SISDIA" : "DMS APOLLO"), operacao, versao, ambiente, ex.Message, log);
                throw ex;
            }

            return resp;
        }
    }
}
