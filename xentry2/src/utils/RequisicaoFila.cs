using System;

namespace xentry2.utils
{
    /// <summary>
    /// Formato de objeto para envio de requisicoes via fila
    /// </summary>
    public class RequisicaoFila
    {
        /// <summary>
        /// Origem do comando
        /// </summary>
        public Char Origem { get; set; }
        /// <value>Property <c>Comando</c> representa o nome/id do comando a ser executado</value>
        public String Comando { get; set; }

        /// <value>Property <c>Dados</c> representa os dados da requisicao</value>
        public Object Dados { get; set; }

        /// <value>Property <c>Extra</c> representa os dados da requisicao</value>
        public Object Extra { get; set; }
    }
}
