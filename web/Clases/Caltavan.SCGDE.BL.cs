/*
 * Data access for indices, their attached files and topic links, and the topic and document-type
 * lookups. Each method runs one SQL statement through Conexion, with values bound in order as @p0,
 * @p1 and so on. Inserts take their key from Conexion.Siguiente rather than from the database, and
 * only InsertarIndices writes that key back onto the object and returns it. Updates bind the key
 * as @p0 and the other values after it, in the same order as the matching insert.
 */
using System.Collections.Generic;
using Caltavan.Comun.BL;
using Caltavan.SCGDE.BE;

namespace Caltavan.SCGDE.BL
{
    public class IndicesBL
    {
        // 0 lists every record, another code only that record.
        public List<Indices> ListarIndices(int idDocumento)
        {
            // The left joins keep an index whose type or area has no match, which then gets empty
            // descriptions; @p0 appears twice but binds the single idDocumento value.
            return Conexion.Listar<Indices>("select I.*, T.Descripcion TipoDocumento, A.Descripcion Area from Indices I"
                + " left join TipoDocumento T on T.IdTipo = I.IdTipo left join Areas A on A.IdArea = I.IdArea"
                + " where @p0 = 0 or I.IdDocumento = @p0 order by I.IdDocumento", idDocumento);
        }

        public int InsertarIndices(Indices objE)
        {
            // The new code is set on objE before the insert, so the caller sees it too; e.g. with
            // codes up to 314 the new index gets 315.
            objE.IdDocumento = Conexion.Siguiente("Indices", "IdDocumento");
            Conexion.Ejecutar("insert into Indices (IdDocumento, IdTipo, IdArea, Titulo, Fecha, PalabrasClave, Destinatario, Emisor, Numero)"
                + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", objE.IdDocumento, objE.IdTipo, objE.IdArea,
                objE.Titulo, objE.Fecha, objE.PalabrasClave, objE.Destinatario, objE.Emisor, objE.Numero);
            return objE.IdDocumento;
        }

        public void ActualizarIndices(Indices objE)
        {
            // IdDocumento is bound as @p0 for the where clause, so the argument list keeps the
            // insert's order even though the SET clause starts at @p1.
            Conexion.Ejecutar("update Indices set IdTipo = @p1, IdArea = @p2, Titulo = @p3, Fecha = @p4, PalabrasClave = @p5,"
                + " Destinatario = @p6, Emisor = @p7, Numero = @p8 where IdDocumento = @p0", objE.IdDocumento, objE.IdTipo, objE.IdArea,
                objE.Titulo, objE.Fecha, objE.PalabrasClave, objE.Destinatario, objE.Emisor, objE.Numero);
        }

        public void EliminarIndices(int idDocumento)
        {
            Conexion.Ejecutar("delete from Indices where IdDocumento = @p0", idDocumento);
        }
    }

    public class ArchivosBL
    {
        public List<Archivos> ListarArchivos(int idDocumento)
        {
            // Files come back in id order, so row 0 of a grid is the document's oldest file.
            return Conexion.Listar<Archivos>("select * from Archivos where IdDocumento = @p0 order by Id", idDocumento);
        }

        public void InsertarArchivos(Archivos objE)
        {
            // The id is computed in the argument list, just before the insert runs, and is not
            // returned; a caller that needs it must list again.
            Conexion.Ejecutar("insert into Archivos (Id, IdDocumento, Descripcion, Ruta, NombreArchivo) values (@p0, @p1, @p2, @p3, @p4)",
                Conexion.Siguiente("Archivos", "Id"), objE.IdDocumento, objE.Descripcion, objE.Ruta, objE.NombreArchivo);
        }

        public void ActualizarArchivos(Archivos objE)
        {
            // IdDocumento is updated as well, so a file can be moved to another index.
            Conexion.Ejecutar("update Archivos set IdDocumento = @p1, Descripcion = @p2, Ruta = @p3, NombreArchivo = @p4 where Id = @p0",
                objE.Id, objE.IdDocumento, objE.Descripcion, objE.Ruta, objE.NombreArchivo);
        }

        public void EliminarArchivos(int id)
        {
            Conexion.Ejecutar("delete from Archivos where Id = @p0", id);
        }

        public void InsertarArchivosTemporal(Archivos_Temp objE)
        {
            // Writes to Archivos_Temp, whose IdDocumento is a Guid rather than an index code.
            Conexion.Ejecutar("insert into Archivos_Temp (Id, IdDocumento, Descripcion, Ruta, NombreArchivo) values (@p0, @p1, @p2, @p3, @p4)",
                Conexion.Siguiente("Archivos_Temp", "Id"), objE.IdDocumento, objE.Descripcion, objE.Ruta, objE.NombreArchivo);
        }
    }

    public class IndicesTemasBL
    {
        public List<IndicesTemas> ListarIndicesTemas(int idDocumento)
        {
            // Tema carries the topic description for the grid; a link to a missing topic gets an
            // empty Tema.
            return Conexion.Listar<IndicesTemas>("select IT.*, T.Descripcion Tema from IndicesTemas IT"
                + " left join Temas T on T.IdTema = IT.IdTema where IT.IdDocumento = @p0 order by IT.Id", idDocumento);
        }

        public void InsertarIndicesTemas(IndicesTemas objE)
        {
            Conexion.Ejecutar("insert into IndicesTemas (Id, IdDocumento, IdTema) values (@p0, @p1, @p2)",
                Conexion.Siguiente("IndicesTemas", "Id"), objE.IdDocumento, objE.IdTema);
        }

        public void ActualizarIndicesTemas(IndicesTemas objE)
        {
            // The link can be moved to another document as well as to another topic.
            Conexion.Ejecutar("update IndicesTemas set IdDocumento = @p1, IdTema = @p2 where Id = @p0", objE.Id, objE.IdDocumento, objE.IdTema);
        }

        public void EliminarIndicesTemas(int id)
        {
            Conexion.Ejecutar("delete from IndicesTemas where Id = @p0", id);
        }
    }

    public class TemasBL
    {
        public List<Temas> ListarTemas()
        {
            // The topic lookup is ordered by description, not by id.
            return Conexion.Listar<Temas>("select IdTema, Descripcion from Temas order by Descripcion");
        }
    }

    public class TipoDocumentoBL
    {
        public List<TipoDocumento> ListarTipoDocumento()
        {
            return Conexion.Listar<TipoDocumento>("select IdTipo, Descripcion from TipoDocumento order by Descripcion");
        }
    }
}
