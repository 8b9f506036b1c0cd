/*
 * Carries one xeTarefas row as plain settable properties with no behaviour, typed with Operacao
 * and Situacao. It keeps two message id and text pairs, the second pair marked Dms.
 */
using System;

namespace xentry2.modelo
{
    /// <summary>
    /// Uma linha de xeTarefas: uma operacao pendente ou processada.
    /// </summary>
    public class Tarefa
    {
        public int Id { get; set; }
        public Operacao Operacao { get; set; }
        public Situacao Situacao { get; set; }
        public String OrderId { get; set; }
        public String DataId { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int MessageId { get; set; }
        public String MessageText { get; set; }
        public int MessageIdDms { get; set; }
        public String MessageTextDms { get; set; }
    }
}
