/*
 * Exercises the data-access layer against a database rebuilt by Crear at the start of each test.
 * It checks alert pages filtered by configuration and day, SIMI and oficialización lookups,
 * tracking-row and alert round trips, list-row naming, the dispatch filter, date-window and paging
 * rules, and the configuration insert-then-update. D1, I1 and Carpeta are public so that
 * ServicioTests can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Alritro.Datos;
using Alritro.Datos.DA;
using Alritro.Logica;
using Alritro.Modelo.Enums;
using Alritro.Modelo.Lista;
using Alritro.Modelo.Model;
using Alritro.Modelo.View;
using Dapper;
using Xunit;
using static Alritro.Tests.BaseDePrueba;

namespace Alritro.Tests
{
    public class DatosTests
    {
        /// <summary>
        /// These one-element CUIT lists match Carpeta's default CuitDespachante and its fixed
        /// CuitImpoExpo of I1.
        /// </summary>
        public static readonly List<string> D1 = new List<string> { "D1" };
        public static readonly List<string> I1 = new List<string> { "I1" };

        /// <summary>
        /// Builds a folder row with FechaEstadoAlta and FechaEstadoMaxima both set to Alta. Tests
        /// that need a later state set that state's date themselves, and also FechaEstadoMaxima
        /// where the order of results matters.
        /// </summary>
        public static Despacho_Seguimiento_CarpetaAlritro Carpeta(string Nombre, int Ambito, EstadoAlritroEnum Estado, DateTime Alta, string CuitDespachante = "D1")
        {
            return new Despacho_Seguimiento_CarpetaAlritro { Carpeta = Nombre, Ambito = Ambito, EstadoID = (int)Estado, FechaEstadoAlta = Alta, FechaEstadoMaxima = Alta, CuitDespachante = CuitDespachante, CuitImpoExpo = "I1" };
        }

        [Fact]
        public void ObtenerAlertas_DespachosConFechaDeEstadoDeHoySegunLaConfiguracion()
        {
            Crear();
            var Oficializada = Carpeta("C1", 1, EstadoAlritroEnum.Oficializada, Hoy.AddDays(-10));
            Oficializada.FechaEstadoOficializada = Oficializada.FechaEstadoMaxima = Hoy.AddHours(9);
            var Liberada = Carpeta("C2", 1, EstadoAlritroEnum.Liberada, Hoy.AddDays(-10));
            Liberada.FechaEstadoLiberada = Liberada.FechaEstadoMaxima = Hoy.AddHours(10);
            var EnAduanaApagada = Carpeta("C3", 1, EstadoAlritroEnum.EnAduana, Hoy.AddDays(-10));
            EnAduanaApagada.FechaEstadoAduana = Hoy.AddHours(9);
            var DeAyer = Carpeta("C4", 1, EstadoAlritroEnum.Oficializada, Hoy.AddDays(-10));
            DeAyer.FechaEstadoOficializada = Hoy.AddDays(-1);
            var OtroDespachante = Carpeta("C5", 1, EstadoAlritroEnum.Oficializada, Hoy.AddDays(-10), "D2");
            OtroDespachante.FechaEstadoOficializada = Hoy.AddHours(9);
            var Expo = Carpeta("C6", 2, EstadoAlritroEnum.Alta, Hoy.AddHours(8));
            Insertar(null, Oficializada, Liberada, EnAduanaApagada, DeAyer, OtroDespachante, Expo);
            // User 5's configuration turns off AlertaImpoAduana. This is what must hide C3 even
            // though its aduana date is today.
            ConfiguracionDA.GuardarConfiguracion(new ConfiguracionView { UserId = 5, AlertaImpoAduana = false });

            // Pages of size 1 for user 5 over imports. C4's state date is yesterday, C5 belongs to
            // D2 and C6 is an export. Only C1 and C2 qualify, both having a state date today.
            Func<int, IEnumerable<string>> Pagina = Numero => DespachoDA.ObtenerAlertas(Numero, 1, D1, I1, 5, AmbitoEnum.Importacion,
                FechasLogica.ObtenerFechaDesdeDespachos_Impo(), FechasLogica.ObtenerFechaDesdeDespachos_Expo()).Select(D => D.IdentificadorPropio);
            // C2, with FechaEstadoMaxima at 10:00, comes before C1 at 9:00. The later state date
            // is therefore listed first, and the third page is empty.
            Assert.Equal(new[] { "C2" }, Pagina(1));
            Assert.Equal(new[] { "C1" }, Pagina(2));
            Assert.Empty(Pagina(3));
        }

        [Fact]
        public void ObtenerSIMIS_Y_ObtenerFechaOficializacion()
        {
            Crear();
            // D-1 has two identical SIMI-1 items, but only two distinct numbers are expected. The
            // D-9 item belongs to another dispatch and must not appear.
            Insertar("Item", new { NroDespacho = "D-1", DeclaracionCancelar = "SIMI-1" }, new { NroDespacho = "D-1", DeclaracionCancelar = "SIMI-1" },
                             new { NroDespacho = "D-1", DeclaracionCancelar = "SIMI-2" }, new { NroDespacho = "D-9", DeclaracionCancelar = "SIMI-9" });
            Insertar(null, new Despacho { NroDespacho = "D-1", FechaOficializacion = Hoy.AddDays(-3) }, new Despacho { NroDespacho = "D-2" });

            var Simis = DespachoDA.ObtenerSIMIS("D-1");
            Assert.Equal(new[] { "SIMI-1", "SIMI-2" }, Simis.Select(S => S.NroDespacho).OrderBy(N => N));
            // Every SIMI carries the oficialización date of its parent D-1. A dispatch without the
            // date (D-2) and a number with no row at all (D-3) both give null.
            Assert.All(Simis, S => Assert.Equal(Hoy.AddDays(-3), S.FechaOficializacion));
            Assert.Equal(Hoy.AddDays(-3), DespachoDA.ObtenerFechaOficializacion("D-1"));
            Assert.Null(DespachoDA.ObtenerFechaOficializacion("D-2"));
            Assert.Null(DespachoDA.ObtenerFechaOficializacion("D-3"));
        }

        [Fact]
        public void InsertarDespachoSeguimiento_SeLeeConObtenerDespachoSeguimiento()
        {
            Crear();
            var Despacho = new Despacho_Seguimiento
            {
                Id = 10, CARPETA = "C1", FECHA_CREACION = Hoy.AddHours(11), CODIGO_DORNENIA = "CD", FECHA_DE_FACTURACION_DRAVARIO = Hoy,
                NRO_DE_FACTURA_DRAVARIO = "F-1", Estado = 3, CuitDespachante = "D1", WebUtils_Usuario_Creacion = "parser"
            };
            // One row is written. The read-back then compares every column, including the datetime
            // with an hour and the date-only value.
            Assert.Equal(1, DespachoDA.InsertarDespachoSeguimiento(Despacho));

            var Leido = DespachoDA.ObtenerDespachoSeguimiento(10);
            Assert.Equal(new object[] { "C1", Hoy.AddHours(11), "CD", Hoy, "F-1", 3, "D1", "parser" },
                         new object[] { Leido.CARPETA, Leido.FECHA_CREACION, Leido.CODIGO_DORNENIA, Leido.FECHA_DE_FACTURACION_DRAVARIO, Leido.NRO_DE_FACTURA_DRAVARIO, Leido.Estado, Leido.CuitDespachante, Leido.WebUtils_Usuario_Creacion });
            // An Id with no row yields null.
            Assert.Null(DespachoDA.ObtenerDespachoSeguimiento(11));
        }

        [Fact]
        public void Alerta_ActualizarEstadoByCarpeta_SeLeeConSeleccionarByCarpeta()
        {
            Crear();
            Alritro_AlertaDA.Insertar(new Alritro_Alerta { Carpeta = "C1", EstadoID = 1, Fecha = Hoy });
            Alritro_AlertaDA.Insertar(new Alritro_Alerta { Carpeta = "C2", EstadoID = 1, Fecha = Hoy });

            // Updating by Carpeta touches only C1's single row. C2 keeps EstadoID 1, as checked
            // below.
            Assert.Equal(1, Alritro_AlertaDA.ActualizarEstadoByCarpeta(new Alritro_Alerta { Carpeta = "C1", EstadoID = 2, Fecha = Hoy.AddHours(5) }));

            var Alerta = Assert.Single(Alritro_AlertaDA.SeleccionarByCarpeta("C1"));
            // The inserted alerts left ID unset, so a positive ID shows that the database assigned
            // it.
            Assert.True(Alerta.ID > 0);
            Assert.Equal((2, Hoy.AddHours(5)), (Alerta.EstadoID, Alerta.Fecha));
            Assert.Equal(1, Assert.Single(Alritro_AlertaDA.SeleccionarByCarpeta("C2")).EstadoID);
        }

        [Fact]
        public void CarpetaLista_ProcesarDatosFila_NombraAmbitoYEstado()
        {
            Crear();
            Insertar(null, Carpeta("C1", 1, EstadoAlritroEnum.Oficializada, Hoy), Carpeta("C2", 2, EstadoAlritroEnum.Archivada, Hoy));

            List<CarpetaLista> Filas;
            using (var Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                // Rows are read straight from the table, so only ProcesarDatosFila can have filled
                // AmbitoNombre and Estado.
                Filas = Conexion.Query<CarpetaLista>("select * from Despacho_Seguimiento_CarpetaAlritro order by Carpeta").ToList();
            }
            Filas.ForEach(F => F.ProcesarDatosFila());

            // Ambit 1 is expected as Importación and ambit 2 as Exportación. The state is expected
            // by its enum name.
            Assert.Equal(new[] { ("Importación", "Oficializada"), ("Exportación", "Archivada") }, Filas.Select(F => (F.AmbitoNombre, F.Estado)));
        }

        [Fact]
        public void Seleccionar_FiltraPorEstadoOperacionAmbitoCuitsYVentanasDeFechas_YPagina()
        {
            Crear();
            var Alta = Carpeta("IMP-1", 1, EstadoAlritroEnum.Alta, Hoy.AddDays(-10));
            Alta.NroReferenciaInterna = "REF-X";
            Insertar(null, Alta, Carpeta("IMP-2", 1, EstadoAlritroEnum.EnAduana, Hoy.AddDays(-10)),
                     Carpeta("EXP-1", 2, EstadoAlritroEnum.Liberada, Hoy.AddDays(-10)),
                     Carpeta("IMP-VIEJA", 1, EstadoAlritroEnum.Alta, Hoy.AddDays(-201)), Carpeta("IMP-150", 1, EstadoAlritroEnum.Alta, Hoy.AddDays(-150)),
                     Carpeta("EXP-VIEJA", 2, EstadoAlritroEnum.Alta, Hoy.AddDays(-91)), Carpeta("EXP-80", 2, EstadoAlritroEnum.Alta, Hoy.AddDays(-80)),
                     Carpeta("IMP-ANULADA", 1, EstadoAlritroEnum.ANULADA, Hoy), Carpeta("IMP-D2", 1, EstadoAlritroEnum.Alta, Hoy, "D2"));

            Func<int, int, List<string>, List<int>, string, int?, IEnumerable<string>> Seleccionar = (Pagina, Cantidad, Despachantes, Estados, Operacion, Ambito) =>
                DespachoDA.Seleccionar(Pagina, Cantidad, Despachantes, I1, Estados, null, Operacion, Ambito,
                    FechasLogica.ObtenerFechaDesdeDespachos_Impo(), FechasLogica.ObtenerFechaDesdeDespachos_Expo()).Select(D => D.IdentificadorPropio).OrderBy(C => C);

            // No filters are given. IMP-VIEJA (201 days) and EXP-VIEJA (91 days) fall outside the
            // date windows. IMP-ANULADA is left out by its state and IMP-D2 by its despachante,
            // which leaves five.
            Assert.Equal(new[] { "EXP-1", "EXP-80", "IMP-1", "IMP-150", "IMP-2" }, Seleccionar(1, 20, D1, null, null, null));
            // State 3 selects the EnAduana import, and adding 4 also brings in the Liberada
            // export.
            Assert.Equal(new[] { "IMP-2" }, Seleccionar(1, 20, D1, new List<int> { 3 }, null, null));
            Assert.Equal(new[] { "EXP-1", "IMP-2" }, Seleccionar(1, 20, D1, new List<int> { 3, 4 }, null, null));
            // Operacion matches part of the folder name ('P-2' inside IMP-2). On the next line it
            // also matches the internal reference REF-X.
            Assert.Equal(new[] { "IMP-2" }, Seleccionar(1, 20, D1, null, "P-2", null));
            Assert.Equal(new[] { "IMP-1" }, Seleccionar(1, 20, D1, null, "REF", null));
            Assert.Equal(new[] { "EXP-1", "EXP-80" }, Seleccionar(1, 20, D1, null, null, (int)AmbitoEnum.Exportacion));
            Assert.Equal(new[] { "IMP-1", "IMP-150", "IMP-2" }, Seleccionar(1, 20, D1, null, null, (int)AmbitoEnum.Importacion));
            Assert.Contains("IMP-D2", Seleccionar(1, 20, new List<string> { "D1", "D2" }, null, null, null));

            // Both rows share the same alta date, yet IMP-2 (state 3) comes before EXP-1 (state
            // 4), so results are ordered by state first.
            var PorOrdenDeEstado = DespachoDA.Seleccionar(1, 2, D1, I1, new List<int> { 3, 4 }, FechaDesdeAlta_Impo: FechasLogica.ObtenerFechaDesdeDespachos_Impo(), FechaDesdeAlta_Expo: FechasLogica.ObtenerFechaDesdeDespachos_Expo());
            Assert.Equal(new[] { "IMP-2", "EXP-1" }, PorOrdenDeEstado.Select(D => D.IdentificadorPropio));
            // Page 2 of size 3 skips three of the five default rows and returns the last two,
            // IMP-2 and EXP-1, the rows with the highest states.
            Assert.Equal(new[] { "EXP-1", "IMP-2" }, Seleccionar(2, 3, D1, null, null, null));
            // Without the two date arguments, the 201-day-old import is returned. The cutoffs
            // apply only when those dates are passed.
            Assert.Contains("IMP-VIEJA", DespachoDA.Seleccionar(1, 20, D1, I1).Select(D => D.IdentificadorPropio));
        }

        [Fact]
        public void GuardarConfiguracion_InsertaUnaVezYLuegoActualiza()
        {
            Crear();
            // The first save inserts a row. AlertaImpoAlta was never set on the view, and it reads
            // back true.
            ConfiguracionDA.GuardarConfiguracion(new ConfiguracionView { UserId = 3, AlertaExpoAlta = false });
            var Guardada = ConfiguracionDA.ObtenerConfiguracion(3);
            Assert.True(Guardada.ID > 0);
            Assert.False(Guardada.AlertaExpoAlta);
            Assert.True(Guardada.AlertaImpoAlta);

            Guardada.AlertaExpoAlta = true;
            Guardada.AlertaImpoFacturada = false;
            ConfiguracionDA.GuardarConfiguracion(Guardada);

            // The second save updates the existing row instead of adding one, so user 3 still has
            // exactly one row.
            Assert.Equal(1, Valor<int>("select count(*) from Alritro_Configuracion where UserId = 3"));
            var Actualizada = ConfiguracionDA.ObtenerConfiguracion(3);
            Assert.True(Actualizada.AlertaExpoAlta);
            Assert.False(Actualizada.AlertaImpoFacturada);
            // A user with no saved row gives null, which PostObtenerConfiguracion replaces with a
            // view holding only UserId.
            Assert.Null(ConfiguracionDA.ObtenerConfiguracion(4));

            // This view has no ID but still updates user 3's row and keeps its ID, so rows are
            // matched by UserId. AlertaImpoFacturada, false before, reads back true from the new
            // view, so every flag is rewritten.
            ConfiguracionDA.GuardarConfiguracion(new ConfiguracionView { UserId = 3, AlertaImpoAlta = false });
            var SinID = ConfiguracionDA.ObtenerConfiguracion(3);
            Assert.Equal((Guardada.ID, false, true), (SinID.ID, SinID.AlertaImpoAlta, SinID.AlertaImpoFacturada));
        }
    }
}
