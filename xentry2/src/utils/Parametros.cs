/*
 * Holds the monitor's parameters: CarregaParametros passes the file and log to the inherited
 * Carrega, then copies each named extra parameter into its matching property, converting only
 * Homologacao to a Boolean.
 */
using System;
using System.IO;

namespace xentry2.utils
{
    /// <summary>
    /// Parametros do monitor: o banco (Configuracao) e os demais campos, lidos como ParametroExtra.
    /// </summary>
    public class Parametros : Configuracao
    {
        public String Filial { get; set; }
        public String Empresa { get; set; }
        public String Usuario { get; set; }
        public String UsuarioDms { get; set; }
        public String Senha { get; set; }
        public String ServiceType { get; set; }
        public Boolean Homologacao { get; set; }
        /// <summary>
        /// Em minutos; vazio e 5 minutos.
        /// </summary>
        public String Timeout { get; set; }
        public String UrlWebService { get; set; }
        public String Gssn { get; set; }

        public void CarregaParametros(String arquivo, StreamWriter log)
        {
            Carrega(arquivo, log);
            // Values are kept exactly as ParametroExtra returns them; no trimming or defaults are
            // applied here.
            Filial = ParametroExtra("Filial");
            Empresa = ParametroExtra("Empresa");
            Usuario = ParametroExtra("Usuario");
            UsuarioDms = ParametroExtra("UsuarioDms");
            Senha = ParametroExtra("Senha");
            ServiceType = ParametroExtra("ServiceType");
            // True only for an exact, case-sensitive "S"; values such as "s" or "Sim", or a
            // missing parameter, give false.
            Homologacao = "S".Equals(ParametroExtra("Homologacao"));
            Timeout = ParametroExtra("Timeout");
            UrlWebService = ParametroExtra("UrlWebService");
            Gssn = ParametroExtra("Gssn");
        }
    }
}
