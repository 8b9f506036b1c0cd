/*
 * Reports one access or failure by posting a JSON record to a registration service over HTTP. The
 * record carries the identifier, product, vertical, process, version, environment and a message,
 * which is first cut down to a responseCode value when it holds one. A built-in default URL is
 * used unless an environment variable is set and not blank. Any exception is swallowed, so
 * reporting never changes the caller's outcome.
 */
using System;
using System.IO;
using System.Net;

namespace xentry2.utils
{
    public class Registra
    {
        public static void RegistraAcesso(String cnpj, String produto, String vertical, String processo, String versao, String ambiente, String mensagem, StreamWriter log)
        {
            // No record is sent without an identifier, nor for the RunVerification process.
            if (cnpj == null)
                return;
            if (processo.Equals("RunVerification"))
                return;
            try
            {
                // Keeps only the text after "responseCode>" up to the next "<"; for example,
                // "<x:responseCode>0</x:responseCode>" becomes "0". A match at index 0 is left
                // uncut.
                int ini = mensagem.IndexOf("responseCode>");
                if (ini > 0)
                {
                    mensagem = mensagem.Substring(ini + 13);
                    int fim = mensagem.IndexOf("<");
                    mensagem = mensagem.Substring(0, fim);
                }
                // Each value is escaped for a JSON string, so a quote or backslash in it keeps the
                // body valid.
                String strRequest = "{ \"_id\" : \"" + Json(cnpj) + "\",\"produto\" : \"" + Json(produto) + "\",\"vertical\" : \"" + Json(vertical) +
                "\",\"processo\" : \"" + Json(processo) + "\",\"versao\" : \"" + Json(versao) + "\",\"ambiente\" : \"" + Json(ambiente) + "\",\"erro\" : \"" + Json(mensagem) + "\" }";
                String url = "http://203.0.113.131:8081/registra";
                String env = System.Environment.GetEnvironmentVariable("LINXREGISTRA");
                if (env != null && !env.Trim().Equals(""))
                    url = env;
                // UriKind.Absolute throws on a relative or malformed override; like any failure
                // here, that is swallowed and nothing is sent.
                Uri target = new Uri(url, UriKind.Absolute);
                if (log != null)
                {
                    log.WriteLine("registra: " + url);
                    log.WriteLine(strRequest);
                }
                HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(target);
                httpWReq.Method = "POST";
                httpWReq.ContentType = "application/json;charset=UTF-8";
                byte[] postData = System.Text.Encoding.UTF8.GetBytes(strRequest);
                httpWReq.ContentLength = postData.Length;
                Stream stream = httpWReq.GetRequestStream();
                stream.Write(postData, 0, postData.Length);
                stream.Close();
                // The response is closed unread, only to complete the exchange and free the
                // connection.
                httpWReq.GetResponse().Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Escapa a barra invertida e as aspas do valor para um texto JSON; null fica null.
        /// </summary>
        private static String Json(String valor)
        {
            // The null result is turned into an empty JSON string by the concatenation in
            // RegistraAcesso.
            return valor == null ? null : valor.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
