/*
 * Declares two delegate types, one taking a string and one a Tarefa list.
 */
using System;
using System.Collections.Generic;

namespace MonitorXentry {
    delegate void AtualizaConsoleCallback ( String text );
    delegate void AtualizaGridCallback ( List<xentry2.modelo.Tarefa> tarefas );
}
