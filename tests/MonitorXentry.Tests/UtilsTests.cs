/*
 * Checks Validador.ValidaXML against a small schema written to a temporary file, including two
 * threads validating at once. It also checks that Parametros loads the database, branch and
 * service settings from the configuration file next to the test binaries.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using xentry2.utils;
using Xunit;

namespace MonitorXentry.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void ValidaXmlAceitaODocumentoDoSchemaERecusaOsOutros()
        {
            String xsd = Path.GetTempFileName();
            File.WriteAllText(xsd, "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:t' xmlns='urn:t' elementFormDefault='qualified'>" +
                "<xs:element name='Job'><xs:complexType><xs:sequence><xs:element name='Number' type='xs:int'/></xs:sequence></xs:complexType></xs:element></xs:schema>");
            var doc = new XmlDocument();
            // Number is declared xs:int, so 12 passes and the call returns without throwing.
            doc.LoadXml("<Job xmlns='urn:t'><Number>12</Number></Job>");
            var log = new StreamWriter(new MemoryStream());
            Validador.ValidaXML("urn:t", xsd, doc, log);

            // The same document now holds text where an int is required, so validation must throw.
            doc.LoadXml("<Job xmlns='urn:t'><Number>doze</Number></Job>");
            var ex = Assert.Throws<Exception>(() => Validador.ValidaXML("urn:t", xsd, doc, log));
            Assert.StartsWith("Erro na validacao do XML", ex.Message);

            // validacoes ao mesmo tempo em duas threads guardam cada uma o seu resultado
            var valido = new XmlDocument();
            valido.LoadXml("<Job xmlns='urn:t'><Number>12</Number></Job>");
            Exception erro = null;
            // This thread only validates the valid document, so any exception here means it picked
            // up the other thread's failure; it is kept for the check after Join.
            var outra = new Thread(() => { try { for (int i = 0; i < 200; i++) Validador.ValidaXML("urn:t", xsd, valido, log); } catch (Exception e) { erro = e; } });
            outra.Start();
            for (int i = 0; i < 200; i++)
                Assert.Throws<Exception>(() => Validador.ValidaXML("urn:t", xsd, doc, log));
            outra.Join();
            Assert.Null(erro);
        }

        [Fact]
        public void ConfiguracaoDoMonitorLeBancoECampos()
        {
            var p = new Parametros();
            p.CarregaParametros(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MonitorXentry.xml"), null);
            Assert.Equal("O", p.BancoTipo);
            Assert.Equal("127.0.0.1:3306", p.BancoHost);
            Assert.Equal("xentry", p.BancoDataBase);
            Assert.Equal("1", p.Filial);
            Assert.False(p.Homologacao);
            Assert.Equal("http://127.0.0.1:8090/servico", p.UrlWebService);
            // A name absent from the file yields null rather than an exception.
            Assert.Null(p.ParametroExtra("Inexistente"));
        }
    }
}
