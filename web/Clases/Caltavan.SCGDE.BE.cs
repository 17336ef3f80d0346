/*
 * Plain property holders that Conexion.Listar fills by column name: index records with their
 * joined type and area descriptions, attached files, temporary files keyed by a Guid, index-topic
 * links with the joined topic description, and the topic, area and document-type lookups.
 */
using System;

namespace Caltavan.SCGDE.BE
{
    public class Indices
    {
        public int IdDocumento { get; set; }
        public int IdTipo { get; set; }
        /// <summary>
        /// Filled only from the join in ListarIndices; the insert and update never write it.
        /// </summary>
        public string TipoDocumento { get; set; }
        public int IdArea { get; set; }
        public string Area { get; set; }
        public string Titulo { get; set; }
        /// <summary>
        /// A NULL date leaves DateTime.MinValue, since Listar skips NULL non-string columns.
        /// </summary>
        public DateTime Fecha { get; set; }
        public string PalabrasClave { get; set; }
        public string Destinatario { get; set; }
        public string Emisor { get; set; }
        public string Numero { get; set; }
    }

    public class Archivos
    {
        public int Id { get; set; }
        public int IdDocumento { get; set; }
        public string Descripcion { get; set; }
        public string Ruta { get; set; }
        public string NombreArchivo { get; set; }
    }

    public class Archivos_Temp
    {
        public int Id { get; set; }
        public Guid IdDocumento { get; set; }
        public string Descripcion { get; set; }
        public string Ruta { get; set; }
        public string NombreArchivo { get; set; }
    }

    public class IndicesTemas
    {
        public int Id { get; set; }
        public int IdDocumento { get; set; }
        public int IdTema { get; set; }
        /// <summary>
        /// Joined description from Temas; the insert and update never write it.
        /// </summary>
        public string Tema { get; set; }
    }

    public class Temas
    {
        public int IdTema { get; set; }
        public string Descripcion { get; set; }
    }

    public class Areas
    {
        public int IdArea { get; set; }
        public string Descripcion { get; set; }
    }

    public class TipoDocumento
    {
        public int IdTipo { get; set; }
        public string Descripcion { get; set; }
    }
}
