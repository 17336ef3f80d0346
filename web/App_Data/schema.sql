CREATE TABLE Areas (IdArea int PRIMARY KEY, Descripcion nvarchar(100));
CREATE TABLE TipoDocumento (IdTipo int PRIMARY KEY, Descripcion nvarchar(100));
CREATE TABLE Temas (IdTema int PRIMARY KEY, Descripcion nvarchar(100));
CREATE TABLE Indices (IdDocumento int PRIMARY KEY, IdTipo int, IdArea int, Titulo nvarchar(510), Fecha datetime,
  PalabrasClave nvarchar(510), Destinatario nvarchar(510), Emisor nvarchar(510), Numero nvarchar(510));
CREATE TABLE Archivos (Id int PRIMARY KEY, IdDocumento int, Descripcion nvarchar(510), Ruta nvarchar(1000), NombreArchivo nvarchar(510));
CREATE TABLE Archivos_Temp (Id int, IdDocumento uniqueidentifier, Descripcion nvarchar(510), Ruta nvarchar(1000), NombreArchivo nvarchar(510));
CREATE TABLE IndicesTemas (Id int PRIMARY KEY, IdDocumento int, IdTema int);
CREATE TABLE DocumentoAdjunto_Temp (Id int PRIMARY KEY, IdDocumento_Temp uniqueidentifier, NombreArchivo nvarchar(510),
  NombreInterno nvarchar(100), Ruta nvarchar(1000));
CREATE TABLE Tramite (Codigo nvarchar(50) PRIMARY KEY, IdDocumento_Temp uniqueidentifier);
INSERT INTO Areas VALUES (1, 'Gerencia'), (2, 'Legal'), (3, 'Operaciones');
INSERT INTO TipoDocumento VALUES (1, 'Oficio'), (2, 'Memorando'), (3, 'Informe');
INSERT INTO Temas VALUES (1, 'Contratos'), (2, 'Personal'), (3, 'Presupuesto');
