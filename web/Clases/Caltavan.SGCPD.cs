/*
 * Holds temporary attachments keyed by a Guid and the queries on them. DocumentoAdjunto_TempBL
 * lists, adds and removes rows of DocumentoAdjunto_Temp, while TramiteBL reaches those rows
 * through Tramite, which maps a text code to that Guid. Both go through Conexion, so each call
 * opens and closes its own connection.
 */
using System;
using System.Collections.Generic;
using Caltavan.Comun.BL;
using Caltavan.SGCPD.BE;

namespace Caltavan.SGCPD.BE
{
    public class DocumentoAdjunto_Temp
    {
        public int Id { get; set; }
        /// <summary>
        /// Groups the attachments of one procedure; TramiteBL matches it against
        /// Tramite.IdDocumento_Temp.
        /// </summary>
        public Guid IdDocumento_Temp { get; set; }
        public string NombreArchivo { get; set; }
        public string NombreInterno { get; set; }
        public string Ruta { get; set; }
    }
}

namespace Caltavan.SGCPD.BL
{
    public class DocumentoAdjunto_TempBL
    {
        public List<DocumentoAdjunto_Temp> ListarDocumentoAdjunto_Temp()
        {
            return Conexion.Listar<DocumentoAdjunto_Temp>("select * from DocumentoAdjunto_Temp order by Id");
        }

        public void InsertarDocumentoAdjunto_Temp(DocumentoAdjunto_Temp objE)
        {
            // The new Id comes from Siguiente, so objE.Id is not used.
            Conexion.Ejecutar("insert into DocumentoAdjunto_Temp (Id, IdDocumento_Temp, NombreArchivo, NombreInterno, Ruta) values (@p0, @p1, @p2, @p3, @p4)",
                Conexion.Siguiente("DocumentoAdjunto_Temp", "Id"), objE.IdDocumento_Temp, objE.NombreArchivo, objE.NombreInterno, objE.Ruta);
        }

        public void EliminarDocumentoAdjunto_Temp(int id)
        {
            Conexion.Ejecutar("delete from DocumentoAdjunto_Temp where Id = @p0", id);
        }
    }

    // A procedure keeps its attachments under the Guid that Tramite ties to its code.
    public class TramiteBL
    {
        public List<DocumentoAdjunto_Temp> ListarDocumentos(string codigo)
        {
            // The inner join drops attachments whose Guid has no procedure row.
            return Conexion.Listar<DocumentoAdjunto_Temp>("select D.* from DocumentoAdjunto_Temp D inner join Tramite T"
                + " on T.IdDocumento_Temp = D.IdDocumento_Temp where T.Codigo = @p0 order by D.Id", codigo);
        }

        public string TraerIdDocumento_Temp(string codigo)
        {
            // Only IdDocumento_Temp is selected, so Listar fills just that property; an unknown
            // code gives an empty string, a known one the Guid in its default hyphenated text.
            List<DocumentoAdjunto_Temp> lista = Conexion.Listar<DocumentoAdjunto_Temp>("select IdDocumento_Temp from Tramite where Codigo = @p0", codigo);
            return lista.Count == 0 ? string.Empty : lista[0].IdDocumento_Temp.ToString();
        }
    }
}
