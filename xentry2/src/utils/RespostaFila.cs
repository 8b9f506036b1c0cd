using System;

namespace xentry2.utils
{
    /// <summary>
    /// Formato de objeto para resposta de requisicoes via fila
    /// </summary>
    public class RespostaFila
    {
        /// <summary>
        /// Outcome of the command named in Comando.
        /// </summary>
        public Boolean Status { get; set; }

        /// <value>Property <c>Dados</c> representa as respostas ou dados gerados</value>
        public Object Dados { get; set; }

        /// <value>Property <c>Comando</c> Comando original</value>
        public String Comando { get; set; }
    }
}
