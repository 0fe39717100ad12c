-- Esquema de la base de Alritro (SQLite, para el stand-in de SQL Server): sqlite3 alritro.db < 001_Datos/Alritro.sql
CREATE TABLE Despacho_Seguimiento (
    Id integer primary key, CARPETA varchar, FECHA_CREACION datetime, CLIENTE varchar, CODIGO_DORNENIA varchar,
    VUESTRA_REFERENCIA varchar, NRO_DE_FACTURA varchar, VENDEDOR_COMPRADOR varchar, ORIGEN varchar, PROCEDENCIA varchar,
    DECLARACION_A_CANCELAR varchar, DESCRIPCION_MERCADERIA varchar, CANTIDAD_UNIDADES varchar, VALOR_UNITARIO_SIMI varchar,
    MONTO_FOB_TOTAL varchar, DIVISA_FOB_SIMI varchar, CONDICION_VENTA_SIMI varchar, FECHA_OFIC_SIMI datetime,
    APROBACION_SIMI datetime, FECHA_VTO_SIMI datetime, ESTADO_SIMI varchar, LNA varchar, NRO_DE_LNA varchar,
    FECHA_DE_ARRIBO datetime, CONDICION_VENTA varchar, MONTO_FOB varchar, DIVISA_FOB varchar, MEDIO_DE_TRANSPORTE varchar,
    DOC_TRANSPORTE varchar, FORWARDER varchar, LUGAR_DE_GIRO varchar, Tipo_De_Embalaje varchar, CANTIDAD_BULTOS varchar,
    PESO_BRUTO_BULTOS varchar, NRO_DE_CONTENEDOR varchar, CONDICION_DE_LA_CARGA varchar, FECHA_READY datetime,
    FECHA_OFICIALIZACION datetime, MOTIVOS_DE_DEMORA_EN_LA_OFICIALIZACION varchar, DESPACHO varchar, CANAL varchar,
    FECHA_DE_LIBERACION datetime, MOTIVOS_DE_DEMORA_EN_LIBERACION varchar, VALOR_DERECHOS_DE_IMPORTACION varchar,
    VALOR_TASA_DE_ESTADISTICA varchar, VALOR_DE_IMPUESTOS_INTERNOS varchar, VALOR_DE_GASTOS_LOCALES varchar,
    VALOR_DE_OTROS_GASTOS varchar, ESTADO_DIGITALIZACION varchar, FECHA_DIGITALIZACION datetime,
    FECHA_DE_FACTURACION_DRAVARIO datetime, NRO_DE_FACTURA_DRAVARIO varchar, OBSERVACIONES int, NombreOperacion varchar,
    FechaVencimientoForzoso datetime, FechaLimite datetime, FlagOficializado int, CONTADOR_DE_DIAS_ARRIBO_A_READY int,
    CONTADOR_DE_DIAS_READY_A_OFICIALIZACION int, CONTADOR_DE_DIAS_OFICIALIZACION_A_LIBERACION int,
    CONTADOR_DE_DIAS_ARRIBO_A_OFICIALIZACION int, CONTADOR_DE_DIAS_ARRIBO_A_LIBERACION int, Empresa varchar, Sucursal varchar,
    CuitImpoExpo varchar, CARGO_WISE varchar, CuitDespachante varchar, TransferidoDespacho datetime, SubRegimen varchar,
    TipoOperacion varchar, Estado int, EstadoDescripcion varchar, WebUtils_FechaCreacionRegistro datetime,
    WebUtils_FechaActualizacionRegistro datetime, WebUtils_Usuario_Creacion varchar, WebUtils_Usuario_Modificacion varchar,
    WebUtils_Aplicacion_Creacion varchar, WebUtils_Aplicacion_Modificacion varchar
);

CREATE TABLE Despacho (
    NroDespacho varchar primary key, FechaOficializacion datetime, FechaEstadoOFIC datetime, FechaEstadoSALI datetime,
    FechaEstadoPRES datetime, FechaEstadoDENU datetime, FechaEstadoOBSR datetime, FechaEstadoAUTO datetime,
    FechaEstadoBLOQ datetime, FechaEstadoCANC datetime, FechaEstadoVENC datetime, FechaEstadoANUL datetime,
    FechaFacturacion datetime, EstadoPSADID int, FechaRecepcion datetime, FechaCumplido datetime,
    FechaRegistracionCumplido datetime, Canal varchar, NroReferenciaInterna varchar, EstadoDeclaracion varchar,
    FechaLibramientoCumplido datetime, FechaPrecumplido datetime
);

CREATE TABLE Item (NroDespacho varchar, DeclaracionCancelar varchar);

CREATE TABLE Despacho_Seguimiento_CarpetaAlritro (
    Carpeta varchar primary key, ID_Seguimiento int, CuitDespachante varchar, CuitImpoExpo varchar, EstadoID int,
    FechaEstadoAlta datetime, FechaEstadoOficializada datetime, FechaEstadoOficializadaSIMI datetime,
    FechaEstadoAduana datetime, FechaEstadoLiberada datetime, FechaEstadoFacturada datetime, FechaEstadoFinalizada datetime,
    FechaEstadoArchivada datetime, FechaEstadoMaxima datetime, NroDespacho varchar, NroDespachoSIMI varchar,
    FechaCumplido datetime, FechaRegistracionCumplido datetime, Canal varchar, NroReferenciaInterna varchar, Ambito int,
    FechaLibramientoCumplido datetime, FechaPrecumplido datetime, EstadoPSADID int
);

CREATE TABLE Alritro_Alerta (ID integer primary key, Fecha datetime, Carpeta varchar, EstadoID int);

CREATE TABLE Alritro_Home (
    CuitDespachante varchar, CuitImpoExpo varchar, CantidadExpos int, CantidadImpos int, CantidadArchivadas int,
    CantidadArchivadasImpo int, CantidadArchivadasExpo int, primary key (CuitDespachante, CuitImpoExpo)
);

CREATE TABLE Alritro_Home_Alertas (
    CuitDespachante varchar, CuitImpoExpo varchar, Fecha datetime, CantidadImpoAlta int, CantidadImpoOficializada int,
    CantidadImpoAduana int, CantidadImpoLiberada int, CantidadImpoFacturada int, CantidadImpoFinalizada int,
    CantidadExpoAlta int, CantidadExpoOficializada int, CantidadExpoAduana int, CantidadExpoLiberada int,
    CantidadExpoFacturada int, CantidadExpoFinalizada int, primary key (CuitDespachante, CuitImpoExpo, Fecha)
);

CREATE TABLE Alritro_Configuracion (
    ID integer primary key, UserId int, AlertaImpoAlta bit, AlertaImpoOficializada bit, AlertaImpoAduana bit,
    AlertaImpoLiberada bit, AlertaImpoFacturada bit, AlertaImpoFinalizada bit, AlertaExpoAlta bit,
    AlertaExpoOficializada bit, AlertaExpoAduana bit, AlertaExpoLiberada bit, AlertaExpoFacturada bit,
    AlertaExpoFinalizada bit, Nombre varchar, Email varchar
);

CREATE TABLE Alritro_Estado (ID int primary key, Nombre varchar, Orden int);
INSERT INTO Alritro_Estado (ID, Nombre, Orden) VALUES (1, 'Alta', 1), (2, 'Oficializada', 2), (3, 'EnAduana', 3),
    (4, 'Liberada', 4), (5, 'Facturada', 5), (6, 'Finalizada', 6), (7, 'Archivada', 7), (8, 'ANULADA', 8), (9, 'OCULTA', 9);
