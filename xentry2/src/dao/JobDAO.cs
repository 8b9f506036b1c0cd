/*
 * Maps one service order's row in the xeJob table, looked up by OrderId, to and from job request
 * objects. The read methods fill a request job from that row. As a side effect they also store the
 * job number and the operating-hours and odometer data in static properties, which callers read
 * afterwards, so each read overwrites what the previous one left. The full read also gathers
 * concerns, service measures, order, vehicle and customer through the other DAO classes. Writing
 * replaces an order: the caller's transaction first deletes that OrderId's rows from nine tables,
 * and then the job row and its child records are inserted. SQL text is built for two placeholder
 * styles chosen by BancoDados.Tipo, and parameters are added in the same order as their
 * placeholders.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Xml.Serialization;
using xentry2.utils;

namespace xentry2.dao
{
    /// <summary>
    /// Has no instance state; all data is shared through the two static properties below, which
    /// every caller in the process sees.
    /// </summary>
    public class JobDAO
    {
        private static string number;

        /// <summary>
        /// Job number from the last row read by GetJob, GetJobToAsm or GetJobFinish. It is left
        /// unchanged when the lookup finds no row.
        /// </summary>
        public static string Number
        {
            get { return number; }
            set { number = value; }
        }

        private static TypeJobAndServiceData jobAndServiceData;

        /// <summary>
        /// Operating hours and odometer data from the last row read. GetJob and GetJobFinish leave
        /// it null when all three columns are null, while GetJobToAsm always creates an instance,
        /// possibly an empty one.
        /// </summary>
        public static TypeJobAndServiceData JobAndServiceData
        {
            get { return jobAndServiceData; }
            set { jobAndServiceData = value; }
        }

        private static string Marcador(string nome)
        {
            if (BancoDados.Tipo == 'I')
            {
                return "?";
            }
            return nome;
        }

        /// <summary>
        /// Appends an input parameter typed String, even for numeric-looking values such as
        /// odometer readings. The name still passes through BancoDados.ConverteSql when the SQL
        /// uses "?". A null value becomes DBNull.Value, so the database receives SQL NULL.
        /// </summary>
        private static void AdicionaParametro(DbCommand command, string nome, object valor)
        {
            DbParameter parametro = BancoDados.Fabrica.CreateParameter();
            parametro.Direction = ParameterDirection.Input;
            parametro.ParameterName = BancoDados.ConverteSql(nome);
            parametro.DbType = DbType.String;
            if (valor != null)
            {
                parametro.Value = valor;
            }
            else
            {
                parametro.Value = DBNull.Value;
            }
            command.Parameters.Add(parametro);
        }

        /// <summary>
        /// Builds the full job for an order. It reads the xeJob row and, only if one exists,
        /// attaches concerns, service measures, order, vehicle, registration and customer, each
        /// fetched by the same order id.
        /// </summary>
        public static InitJobRequestTypeJob GetJob(string orderId, StreamWriter log)
        {
            InitJobRequestTypeJob job = null;

            DbConnection cn = BancoDados.Conexao;
            DbCommand command = BancoDados.Fabrica.CreateCommand();
            command.Connection = cn;
            // The column order here fixes the reader indexes below, and i advances once per
            // column. Adding or moving a column means moving its read block to match.
            command.CommandText = BancoDados.ConverteSql(
                "select " +
                    "Number, " +
                    "BreakdownFlag, " + 
                    "VehicleLocation, " + 
                    "KeyDeposit, " + 
                    "RepeatComplaintFlag, " + 
                    "RepeatComplaintNote, " + 
                    "Note, " + 
                    "Comment, " + 
                    "OperatingHours, " +
                    "OdometerReading, " +
                    "OdometerUnit " +
                "from xeJob " +
                "where OrderId = " + Marcador("@OrderId"));
            AdicionaParametro(command, "@OrderId", orderId);
            DbDataReader dr = command.ExecuteReader();
            // Only the first matching row is used; any further rows with the same OrderId are
            // ignored.
            if (dr.Read())
            {
                int i = 0;
                job = new InitJobRequestTypeJob();
                Number = dr.GetString(i);
                ++i;
                // The flag is true only for the exact string "S"; null, "N" or any other text
                // gives false. Specified is set regardless, which under the XmlSerializer
                // Specified convention makes a false value appear in the output too.
                job.BreakdownFlag = ((!dr.IsDBNull(i))  && ((dr.GetString(i).Equals("S"))));
                job.BreakdownFlagSpecified = true;
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.VehicleLocation = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.KeyDeposit = dr.GetString(i).Trim();
                }
                ++i;
                job.RepeatComplaintFlag = ((!dr.IsDBNull(i))  && ((dr.GetString(i).Equals("S"))));
                job.RepeatComplaintFlagSpecified = true;
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.RepeatComplaintNote = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.Note = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.Comment = dr.GetString(i).Trim();
                }
                ++i;

                // Reset here so values from an earlier call do not carry into this job. It is then
                // created lazily, only when at least one of the three service-data columns is
                // non-null.
                JobAndServiceData = null;

                if (!dr.IsDBNull(i))
                {
                    if (JobAndServiceData == null)
                    {
                        JobAndServiceData = new TypeJobAndServiceData();
                    }
                    
                    // With Tipo 'I' the column is read as text and trimmed; otherwise it is read
                    // as a 32-bit integer and formatted, so 12500 becomes "12500".
                    if (BancoDados.Tipo == 'I')
                    {
                        JobAndServiceData.OperatingHours = dr.GetString(i).Trim();
                    }
                    else
                    {
                        JobAndServiceData.OperatingHours = dr.GetInt32(i).ToString();
                    }
                }
                ++i;

                if (!dr.IsDBNull(i))
                {
                    if (JobAndServiceData == null)
                    {
                        JobAndServiceData = new TypeJobAndServiceData();
                    }

                    if (BancoDados.Tipo == 'I')
                    {
                        JobAndServiceData.OdometerReading = dr.GetString(i).Trim();
                    }
                    else
                    {
                        JobAndServiceData.OdometerReading = dr.GetInt32(i).ToString();
                    }
                }
                ++i;

                if (!dr.IsDBNull(i))
                {
                    if (JobAndServiceData == null)
                    {
                        JobAndServiceData = new TypeJobAndServiceData();
                    }
                    JobAndServiceData.OdometerUnit = dr.GetString(i).Trim();
                }
                ++i;
            }
            // The reader and command are released here, before the follow-up lookups run their own
            // queries.
            dr.Close();
            dr.Dispose();
            command.Dispose();
            // No row means a null return, as in GetJobToAsm and GetJobFinish.
            if (job == null) return null;

            InitJobRequestTypeJobCustomerConcern[] jobCustConcern = 
                CustomerConcernDAO.GetCustomerConcerns(orderId, log);
            // Concerns and measures are attached only when non-empty, so an order without them
            // leaves these properties null rather than holding an empty array.
            if ((jobCustConcern != null) && (jobCustConcern.Length > 0))
            {
                job.CustomerConcern = jobCustConcern;
            }

            TypeServiceMeasure[] serviceMeasures = 
                ServiceMeasureDAO.GetServiceMeasures(orderId);
            if ((serviceMeasures != null) && (serviceMeasures.Length > 0))
            {
                job.ServiceMeasure = serviceMeasures;
            }

            job.Order = OrderDAO.GetOrder(orderId, log);

            TypeVehicle vehicle = VehicleDAO.GetVehicle(orderId);

            // Items holds the vehicle at index 0 and a registration at index 1. The registration
            // number is read from VehicleDAO.RegistrationNumber after GetVehicle has run for this
            // order.
            job.Items = new object[2];
            job.Items[0] = vehicle;
            
            TypeRegistration registration = new TypeRegistration();
            registration.Number = VehicleDAO.RegistrationNumber;

            job.Items[1] = registration;
            job.Customer = CustomerDAO.GetCustomer(orderId);

            return job;
        }

        /// <summary>
        /// Reads the job row for an order into a transfer-to-ASM request and attaches no related
        /// records. The column order differs from GetJob, so the indexes do too: Number is read at
        /// index 9, after the three service-data columns.
        /// </summary>
        public static TransferJobToAsmRequestTypeJob GetJobToAsm(string orderId)
        {
            TransferJobToAsmRequestTypeJob job = null;

            DbConnection cn = BancoDados.Conexao;
            DbCommand command = BancoDados.Fabrica.CreateCommand();
            command.Connection = cn;
            command.CommandText = BancoDados.ConverteSql(
                "select " + 
                    "VehicleLocation, " + 
                    "KeyDeposit, " + 
                    "RepeatComplaintFlag, " + 
                    "RepeatComplaintNote, " + 
                    "Note, " + 
                    "Comment, " + 
                    "OperatingHours, " +
                    "OdometerReading, " +
                    "OdometerUnit, " +
                    "Number, " +
                    "BreakdownFlag " +
                "from xeJob " +
                "where OrderId = " + Marcador("@OrderId"));
            AdicionaParametro(command, "@OrderId", orderId);
            DbDataReader dr = command.ExecuteReader();
            // When no row matches, the method returns null and leaves Number and JobAndServiceData
            // as they were.
            if (dr.Read())
            {
                int i = 0;
                job = new TransferJobToAsmRequestTypeJob();
                if (!dr.IsDBNull(i))
                {
                    job.VehicleLocation = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.KeyDeposit = dr.GetString(i).Trim();
                }
                ++i;
                job.RepeatComplaintFlag = ((!dr.IsDBNull(i))  && ((dr.GetString(i).Equals("S"))));
                job.RepeatComplaintFlagSpecified = true;
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.RepeatComplaintNote = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.Note = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.Comment = dr.GetString(i).Trim();
                }
                ++i;

                // Unlike GetJob and GetJobFinish, a fresh instance is created unconditionally, so
                // callers get a non-null object even when all three columns are null.
                JobAndServiceData = new TypeJobAndServiceData();
                if (!dr.IsDBNull(i))
                {
                    if (BancoDados.Tipo == 'I')
                    {
                        JobAndServiceData.OperatingHours = dr.GetString(i).Trim();
                    }
                    else
                    {
                        JobAndServiceData.OperatingHours = dr.GetInt32(i).ToString();
                    }
                }
                ++i;

                if (!dr.IsDBNull(i))
                {
                    if (BancoDados.Tipo == 'I')
                    {
                        JobAndServiceData.OdometerReading = dr.GetString(i).Trim();
                    }
                    else
                    {
                        JobAndServiceData.OdometerReading = dr.GetInt32(i).ToString();
                    }
                }
                ++i;


                if (!dr.IsDBNull(i))
                {
                    JobAndServiceData.OdometerUnit = dr.GetString(i).Trim();
                }
                ++i;

                // GetString is called without an IsDBNull check, so a row read here is expected to
                // have a non-null Number.
                Number = dr.GetString(i);
                ++i;
            }
            dr.Close();
            return job;
        }

        /// <summary>
        /// Maps the same row onto a finish-order request. It attaches no related records, reads
        /// Number last at index 9, and creates JobAndServiceData only when a service-data column
        /// has a value.
        /// </summary>
        public static FinishOrderRequestTypeJob GetJobFinish(string orderId)
        {
            DbConnection cn = BancoDados.Conexao;
            FinishOrderRequestTypeJob job = null;

            DbCommand command = BancoDados.Fabrica.CreateCommand();
            command.Connection = cn;
            command.CommandText = BancoDados.ConverteSql(
                "select " + 
                    "VehicleLocation, " + 
                    "KeyDeposit, " + 
                    "RepeatComplaintFlag, " + 
                    "RepeatComplaintNote, " + 
                    "Note, " + 
                    "Comment, " + 
                    "OperatingHours, " +
                    "OdometerReading, " +
                    "OdometerUnit, " +
                    "Number " +
                "from xeJob " +
                "where OrderId = " + Marcador("@OrderId"));
            AdicionaParametro(command, "@OrderId", orderId);
            DbDataReader dr = command.ExecuteReader();
            if (dr.Read())
            {
                int i = 0;
                job = new FinishOrderRequestTypeJob();
                if (!dr.IsDBNull(i))
                {
                    job.VehicleLocation = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.KeyDeposit = dr.GetString(i).Trim();
                }
                ++i;
                job.RepeatComplaintFlag = ((!dr.IsDBNull(i)) && ((dr.GetString(i).Equals("S"))));
                job.RepeatComplaintFlagSpecified = true;
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.RepeatComplaintNote = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.Note = dr.GetString(i).Trim();
                }
                ++i;
                if (!dr.IsDBNull(i))
                {
                    job.Comment = dr.GetString(i).Trim();
                }
                ++i;

                JobAndServiceData = null;

                if (!dr.IsDBNull(i))
                {
                    if (JobAndServiceData == null)
                    {
                        JobAndServiceData = new TypeJobAndServiceData();
                    }
                    
                    if (BancoDados.Tipo == 'I')
                    {
                        JobAndServiceData.OperatingHours = dr.GetString(i).Trim();
                    }
                    else
                    {
                        JobAndServiceData.OperatingHours = dr.GetInt32(i).ToString();
                    }
                }
                ++i;

                if (!dr.IsDBNull(i))
                {
                    if (JobAndServiceData == null)
                    {
                        JobAndServiceData = new TypeJobAndServiceData();
                    }

                    if (BancoDados.Tipo == 'I')
                    {
                        JobAndServiceData.OdometerReading = dr.GetString(i).Trim();
                    }
                    else
                    {
                        JobAndServiceData.OdometerReading = dr.GetInt32(i).ToString();
                    }
                }
                ++i;

                if (!dr.IsDBNull(i))
                {
                    if (JobAndServiceData == null)
                    {
                        JobAndServiceData = new TypeJobAndServiceData();
                    }
                    JobAndServiceData.OdometerUnit = dr.GetString(i).Trim();
                }
                ++i;

                Number = dr.GetString(i);
                ++i;
            }
            dr.Close();
            return job;
        }
    
        public static void AtualizaId(string orderId, string jobId)
        {
            DbConnection cn = BancoDados.Conexao;
            DbCommand command = BancoDados.Fabrica.CreateCommand();
            command.Connection = cn;
            command.CommandText = BancoDados.ConverteSql(
                "update xeJob " +
                "set " +
                "   Number = " + Marcador("@Number") + " " +
                "where OrderId = " + Marcador("@OrderId"));
            AdicionaParametro(command, "@Number", jobId);
            AdicionaParametro(command, "@OrderId", orderId);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces what is stored for an order. When job.Order is set, it deletes that OrderId's
        /// rows from the tables below and then calls Insert, all on the caller's connection and
        /// transaction, so committing or rolling back is left to the caller. When job.Order is null
        /// nothing is written.
        /// </summary>
        public static void Atualiza(TransferJobToDmsRequestTypeJob job, string jobId, DbConnection conexao, DbTransaction tr, StreamWriter log)
        {
            string orderId = null;
            if (job.Order == null)
            {
            }
            else
            {
                orderId = job.Order.OrderId;

                // Only these fixed names are formatted into the SQL; the order id is bound as a
                // parameter. Each table gets its own command, and every delete finishes before
                // Insert writes the new rows.
                string[] tabelas = new string[] { 
                    "xeJob",
                    "xeOrder",
                    "xeCustomerConcern",
                    "xeServiceMeasure",
                    "xePart",
                    "xeWorkItem",
                    "xePackage",
                    "xeVehicle",
                    "xeCustomer"
                };
                foreach (string tabela in tabelas)
                {
                    DbCommand command = BancoDados.Fabrica.CreateCommand();                
                    command.Connection = conexao;
                    command.Transaction = tr;
                    string del = string.Format("delete from {0} where OrderId = {1}", tabela, Marcador("@OrderId"));
                    command.CommandText = BancoDados.ConverteSql(del);
                    AdicionaParametro(command, "@OrderId", orderId);
                    command.ExecuteNonQuery();
                }

                //Job
                Insert(job, jobId, conexao, tr, log);
            }
        }

        /// <summary>
        /// Writes the xeJob row for job.Order.OrderId, then its concerns, service measures, order
        /// and vehicle, all inside transaction tr. job.Order must not be null, since its OrderId is
        /// read first. The INSERT names no columns, so the values follow the table's column order
        /// position by position.
        /// </summary>
        public static void Insert(TransferJobToDmsRequestTypeJob job, string jobId, DbConnection conexao, DbTransaction tr, StreamWriter log)
        {            
            DbCommand command = BancoDados.Fabrica.CreateCommand();
            command.Connection = conexao;
            command.Transaction = tr;
            // For Tipo other than 'I' the statement carries 12 values: order id, job id or NULL,
            // NULL, vehicle location, key deposit, 'S' or 'N', repeat-complaint note, note,
            // comment and the three service-data values. With Tipo 'I', two more values follow,
            // the job id again and NULL, for 14 in total.
            string cmd =
                "insert into xeJob " +
                "   values (" + Marcador("@OrderId");
            // Added right after its marker. Each parameter in this method is added in the same
            // position as its marker, which the "?" style needs.
            AdicionaParametro(command, "@OrderId", job.Order.OrderId);

            // A null jobId is written as a literal NULL with no parameter, so the positions of the
            // later parameters stay aligned.
            if (jobId == null)
            {
                cmd += ", null";
            }
            else
            {
                cmd += ", " + Marcador("@JobId");
                AdicionaParametro(command, "@JobId", jobId.Trim());
            }

            cmd += ", null";

            // These five text columns always get a marker and a parameter, even when the value is
            // null; the parameter then carries DBNull.Value.
            if (BancoDados.Tipo == 'I')
            {
                cmd += ", ?";
            }
            else
            {
                cmd += ", @VehicleLocation";
            }

            if (BancoDados.Tipo == 'I')
            {
                cmd += ", ?";
            }
            else
            {
                cmd += ", @KeyDeposit";
            }

            // Stored as a literal: 'S' only when the flag is both specified and true, otherwise
            // 'N', the same convention the readers decode. A literal takes no parameter slot.
            if (job.RepeatComplaintFlagSpecified && job.RepeatComplaintFlag)
            {
                cmd += ", 'S'";
            }
            else
            {
                cmd += ", 'N'";
            }

            if (BancoDados.Tipo == 'I')
            {
                cmd += ", ?";
            }
            else
            {
                cmd += ", @RepeatComplaintNote";
            }

            if (BancoDados.Tipo == 'I')
            {
                cmd += ", ?";
            }
            else
            {
                cmd += ", @Note";
            }

            if (BancoDados.Tipo == 'I')
            {
                cmd += ", ?";
            }
            else
            {
                cmd += ", @Comment_";
            }

            // Each service-data value gets a marker only when it is non-null, and its parameter is
            // added later under the same condition, so markers and parameters stay matched. For
            // example, OperatingHours "1200" with both odometer fields null yields ", ?, null,
            // null" under Tipo 'I'.
            if (job.JobAndServiceData == null)
            {
                cmd += ", null, null, null";
            }
            else
            {
                if (job.JobAndServiceData.OperatingHours == null)
                {
                    cmd += ", null";
                }
                else
                {
                    cmd += ", " + Marcador("@OperatingHours");
                }

                if (job.JobAndServiceData.OdometerReading == null)
                {
                    cmd += ", null";
                }
                else
                {
                    cmd += ", " + Marcador("@OdometerReading");
                }

                if (job.JobAndServiceData.OdometerUnit == null)
                {
                    cmd += ", null";
                }
                else
                {
                    cmd += ", " + Marcador("@OdometerUnit");
                }
            }

            // Only the Tipo 'I' form has the two extra trailing values. The job id is bound a
            // second time through @JobId2, because anonymous markers cannot share one parameter.
            if (BancoDados.Tipo == 'I')
            {
                if (jobId == null)
                {
                    cmd += ", null";
                }
                else
                {
                    cmd += ", ?";
                }
                cmd += ", null";

                cmd += ")";
            }
            else
            {
                cmd += ")";
            }

            command.CommandText = BancoDados.ConverteSql(cmd);

            // From here, parameters are added in marker order: vehicle location, key deposit,
            // repeat-complaint note, note, comment, then service data and the second job id.
            // Adding a parameter to the collection before setting its Value does not change that
            // order.
            DbParameter pVehicleLocation = BancoDados.Fabrica.CreateParameter();
            pVehicleLocation.Direction = ParameterDirection.Input;
            pVehicleLocation.ParameterName = BancoDados.ConverteSql("@VehicleLocation");
            pVehicleLocation.DbType = DbType.String;
            command.Parameters.Add(pVehicleLocation);
            if (job.VehicleLocation != null)
            {
                pVehicleLocation.Value = job.VehicleLocation;
            }
            else
            {
                pVehicleLocation.Value = DBNull.Value;
            }

            DbParameter pKeyDeposit = BancoDados.Fabrica.CreateParameter();
            pKeyDeposit.Direction = ParameterDirection.Input;
            pKeyDeposit.ParameterName = BancoDados.ConverteSql("@KeyDeposit");
            pKeyDeposit.DbType = DbType.String;
            command.Parameters.Add(pKeyDeposit);
            if (job.KeyDeposit != null)
            {
                pKeyDeposit.Value = job.KeyDeposit;
            }
            else
            {
                pKeyDeposit.Value = DBNull.Value;
            }

            DbParameter pRepeatComplaintNote = BancoDados.Fabrica.CreateParameter();
            pRepeatComplaintNote.Direction = ParameterDirection.Input;
            pRepeatComplaintNote.ParameterName = BancoDados.ConverteSql("@RepeatComplaintNote");
            pRepeatComplaintNote.DbType = DbType.String;
            command.Parameters.Add(pRepeatComplaintNote);
            if (job.RepeatComplaintNote != null)
            {
                pRepeatComplaintNote.Value = job.RepeatComplaintNote;
            }
            else
            {
                pRepeatComplaintNote.Value = DBNull.Value;
            }

            DbParameter pNote = BancoDados.Fabrica.CreateParameter();
            pNote.Direction = ParameterDirection.Input;
            pNote.ParameterName = BancoDados.ConverteSql("@Note");
            pNote.DbType = DbType.String;
            command.Parameters.Add(pNote);
            if (job.Note != null)
            {
                pNote.Value = job.Note;
            }
            else
            {
                pNote.Value = DBNull.Value;
            }

            DbParameter pComment = BancoDados.Fabrica.CreateParameter();
            pComment.Direction = ParameterDirection.Input;
            pComment.ParameterName = BancoDados.ConverteSql("@Comment_");
            pComment.DbType = DbType.String;
            command.Parameters.Add(pComment);
            if (job.Comment != null)
            {
                pComment.Value = job.Comment;
            }
            else
            {
                pComment.Value = DBNull.Value;
            }

            // These conditions mirror the marker choices above. A parameter added here without its
            // marker would shift every later positional value.
            if (job.JobAndServiceData != null)
            {
                if (job.JobAndServiceData.OperatingHours != null)
                {
                    AdicionaParametro(command, "@OperatingHours", job.JobAndServiceData.OperatingHours);
                }

                if (job.JobAndServiceData.OdometerReading != null)
                {
                    AdicionaParametro(command, "@OdometerReading", job.JobAndServiceData.OdometerReading);
                }

                if (job.JobAndServiceData.OdometerUnit != null)
                {
                    AdicionaParametro(command, "@OdometerUnit", job.JobAndServiceData.OdometerUnit);
                }
            }

            // Added last because its marker is the last "?" in the statement, and only under Tipo
            // 'I', whose SQL has that slot.
            if ((BancoDados.Tipo == 'I') && (jobId != null))
            {
                AdicionaParametro(command, "@JobId2", jobId.Trim());
            }

            // The job row is written before its child rows, all in tr.
            command.ExecuteNonQuery();

            //customerconcern
            if (job.CustomerConcern != null)
            {
                foreach (TransferJobToDmsRequestTypeJobCustomerConcern custConcern in
                    job.CustomerConcern)
                {
                    // Each concern is inserted under the job's order id; CustomerConcernDAO.Insert
                    // receives the transaction but not the connection.
                    CustomerConcernDAO.Insert(custConcern, job.Order.OrderId, tr);
                }
            }

            //servicemeasures
            if (job.ServiceMeasure != null)
            {
                foreach (TypeServiceMeasure serviceMeasure in
                    job.ServiceMeasure)
                {
                    ServiceMeasureDAO.Insert(serviceMeasure, job.Order.OrderId, tr);
                }
            }

            //order
            if (job.Order != null)
            {
                // The order row is inserted after the job, concern and measure rows, and the
                // vehicle insert follows it.
                OrderDAO.Insert(job.Order, tr);
            }

            //vehicle
            VehicleDAO.Insert(
                job.Vehicle, 
                job.Registration, 
                job.PowerEngine, 
                job.Order.OrderId, 
                tr);
        }
    }
}
