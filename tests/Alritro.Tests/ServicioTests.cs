/*
 * Tests the Procesador steps on a freshly built database. ProcesarCarpetas turns
 * Despacho_Seguimiento and Despacho rows into Despacho_Seguimiento_CarpetaAlritro folders with
 * states and dates. GenerarAlertas writes one alert per state date, ProcesarAlertas and
 * ProcesarHome fill the per-day and home counts, and EliminarAntiguos purges old folders. Carpetas
 * and Alertas read tables directly, so the assertions do not rely on the DA readers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Alritro.Datos;
using Alritro.Datos.DA;
using Alritro.Logica;
using Alritro.Modelo.Enums;
using Alritro.Modelo.Model;
using Alritro.Servicio.Logica;
using Dapper;
using Xunit;
using static Alritro.Tests.BaseDePrueba;
using static Alritro.Tests.DatosTests;

namespace Alritro.Tests
{
    public class ServicioTests
    {
        /// <summary>
        /// Builds a tracking row for D1/I1 created 20 days ago. The state-date test expects that
        /// creation date as the ALTA folder's FechaEstadoMaxima.
        /// </summary>
        public static Despacho_Seguimiento Seguimiento(int Id, string Carpeta, string Despacho = null, string TipoOperacion = "I")
        {
            return new Despacho_Seguimiento { Id = Id, CARPETA = Carpeta, DESPACHO = Despacho, TipoOperacion = TipoOperacion, FECHA_CREACION = Hoy.AddDays(-20), Empresa = "ALRITRO", CuitDespachante = "D1", CuitImpoExpo = "I1" };
        }

        private static Dictionary<string, Despacho_Seguimiento_CarpetaAlritro> Carpetas()
        {
            using (var Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                // Results are keyed by Carpeta so each folder can be looked up by name.
                // ToDictionary throws if two rows share a name.
                return Conexion.Query<Despacho_Seguimiento_CarpetaAlritro>("select * from Despacho_Seguimiento_CarpetaAlritro").ToDictionary(C => C.Carpeta);
            }
        }

        private static List<(string, int, DateTime)> Alertas()
        {
            using (var Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                // Sorted by Carpeta, then EstadoID, so the list can be compared with ordered
                // expected tuples.
                return Conexion.Query<Alritro_Alerta>("select * from Alritro_Alerta order by Carpeta, EstadoID").Select(A => (A.Carpeta, A.EstadoID, A.Fecha)).ToList();
            }
        }

        [Fact]
        public void ProcesarCarpetas_CreaLasCarpetasConSuEstadoYLuegoLasActualiza()
        {
            Crear();
            Insertar(null, Seguimiento(1, "C1", "26001IC04000001A"), new Despacho { NroDespacho = "26001IC04000001A", FechaOficializacion = Hoy.AddDays(-2) });

            // On the first run the folder links to tracking Id 1. Because its dispatch has a
            // FechaOficializacion, it becomes OFICIALIZADA with that date.
            Procesador.ProcesarCarpetas();
            var Carpeta = Assert.Single(Carpetas().Values);
            Assert.Equal(("C1", 1, (int)Alritro_EstadoEnum.OFICIALIZADA, "26001IC04000001A", Hoy.AddDays(-2)), (Carpeta.Carpeta, Carpeta.ID_Seguimiento, Carpeta.EstadoID, Carpeta.NroDespacho, Carpeta.FechaEstadoOficializada));

            // The PRES date is written as 'yyyy-MM-dd HH:mm:ss'. After the second run the same
            // single folder must be ENADUANA with that date, not joined by a second folder.
            Valor<int>("update Despacho set FechaEstadoPRES = '" + Hoy.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "'");
            Procesador.ProcesarCarpetas();
            Carpeta = Assert.Single(Carpetas().Values);
            Assert.Equal(((int)Alritro_EstadoEnum.ENADUANA, Hoy.AddDays(-1)), (Carpeta.EstadoID, Carpeta.FechaEstadoAduana));
        }

        [Fact]
        public void ProcesarCarpetas_AmbitoCuitsYNumerosSimi()
        {
            Crear();
            // Lowercase 'o' still gives ambit 1, and dashes and spaces are stripped from the CUITs
            // (' 20-111-3 ' becomes '201113'). The SIMI number in DESPACHO moves to
            // NroDespachoSIMI, NroDespacho stays null, and the SIMI's date makes the folder
            // OFICIALIZADA.
            var ConGuiones = Seguimiento(1, "C1", "26001SIMI000001X", "o");
            ConGuiones.CuitDespachante = " 20-111-3 ";
            ConGuiones.CuitImpoExpo = "30-222-4";
            // For this export, DECLARACION_A_CANCELAR supplies the SIMI number and date, while
            // DESPACHO remains NroDespacho. C3's type X gives ambit 0, and having no dispatch
            // gives ALTA.
            var Cancela = Seguimiento(2, "C2", "26001EC01000002B", "E");
            Cancela.DECLARACION_A_CANCELAR = "26001SIRA000002Y";
            Insertar(null, ConGuiones, Cancela, Seguimiento(3, "C3", null, "X"),
                     new Despacho { NroDespacho = "26001SIMI000001X", FechaOficializacion = Hoy.AddDays(-4) },
                     new Despacho { NroDespacho = "26001SIRA000002Y", FechaOficializacion = Hoy.AddDays(-5) });

            Procesador.ProcesarCarpetas();
            var C = Carpetas();
            Assert.Equal(("201113", "302224", 1, null, "26001SIMI000001X", Hoy.AddDays(-4), (int)Alritro_EstadoEnum.OFICIALIZADA),
                         (C["C1"].CuitDespachante, C["C1"].CuitImpoExpo, C["C1"].Ambito, C["C1"].NroDespacho, C["C1"].NroDespachoSIMI, C["C1"].FechaEstadoOficializadaSIMI, C["C1"].EstadoID));
            Assert.Equal((2, "26001EC01000002B", "26001SIRA000002Y", Hoy.AddDays(-5)), (C["C2"].Ambito, C["C2"].NroDespacho, C["C2"].NroDespachoSIMI, C["C2"].FechaEstadoOficializadaSIMI));
            Assert.Equal((0, (int)Alritro_EstadoEnum.ALTA), (C["C3"].Ambito, C["C3"].EstadoID));
        }

        [Fact]
        public void ProcesarCarpetas_EstadosYFechas()
        {
            Crear();
            // Dia(n) is midnight n days before today.
            DateTime Dia(int Dias) => Hoy.AddDays(-Dias);
            var Oculta = Seguimiento(9, "OCULTA", "D9");
            // Tracking Estado 6 is what must make this folder OCULTA even though its dispatch is
            // oficializada.
            Oculta.Estado = 6;
            Insertar(null, Seguimiento(1, "ALTA"), Seguimiento(2, "ADUANA", "D2"), Seguimiento(3, "LIBERADA-CANC", "D3"), Seguimiento(4, "LIBERADA-EC", "D4EC"),
                     Seguimiento(5, "LIBERADA-EG", "D5EG"), Seguimiento(6, "FACTURADA", "D6"), Seguimiento(7, "ANUL", "D7"), Seguimiento(8, "SUMARIO", "D8"), Oculta,
                     Seguimiento(10, "SUMARIO-VIEJO", "D10"), Seguimiento(11, "X-CONT-1", "D11"),
                     new Despacho { NroDespacho = "D2", FechaOficializacion = Dia(9), FechaEstadoPRES = Dia(8) },
                     new Despacho { NroDespacho = "D3", FechaOficializacion = Dia(9), FechaEstadoCANC = Dia(7), FechaCumplido = Dia(6) },
                     new Despacho { NroDespacho = "D4EC", FechaOficializacion = Dia(9), FechaPrecumplido = Dia(7), FechaCumplido = Dia(6), FechaEstadoCANC = Dia(5) },
                     new Despacho { NroDespacho = "D5EG", FechaOficializacion = Dia(9), FechaCumplido = Dia(6) },
                     new Despacho { NroDespacho = "D6", FechaOficializacion = Dia(9), FechaEstadoCANC = Dia(7), FechaFacturacion = Dia(3), EstadoPSADID = 1 },
                     new Despacho { NroDespacho = "D7", FechaOficializacion = Dia(9), EstadoDeclaracion = "ANUL " },
                     new Despacho { NroDespacho = "D8", FechaOficializacion = Dia(9), FechaFacturacion = Dia(4), FechaRecepcion = Dia(2), EstadoPSADID = 3 },
                     new Despacho { NroDespacho = "D9", FechaOficializacion = Dia(9) },
                     new Despacho { NroDespacho = "D10", FechaOficializacion = Dia(60), FechaFacturacion = Dia(40), EstadoPSADID = 9 },
                     new Despacho { NroDespacho = "D11", FechaOficializacion = Dia(9) });

            Procesador.ProcesarCarpetas();
            var C = Carpetas();
            Func<string, Alritro_EstadoEnum> Estado = Nombre => (Alritro_EstadoEnum)C[Nombre].EstadoID;
            // No dispatch gives ALTA and PRES gives ENADUANA. CANC or cumplido give LIBERADA, and
            // facturación with EstadoPSADID 1 gives FACTURADA. EstadoDeclaracion 'ANUL ' with its
            // trailing space gives ANULADA, as does D8 with EstadoPSADID 3. D10 and D11 both end
            // FINALIZADA.
            Assert.Equal(new[] { Alritro_EstadoEnum.ALTA, Alritro_EstadoEnum.ENADUANA, Alritro_EstadoEnum.LIBERADA, Alritro_EstadoEnum.LIBERADA, Alritro_EstadoEnum.LIBERADA,
                                 Alritro_EstadoEnum.FACTURADA, Alritro_EstadoEnum.ANULADA, Alritro_EstadoEnum.ANULADA, Alritro_EstadoEnum.OCULTA, Alritro_EstadoEnum.FINALIZADA, Alritro_EstadoEnum.FINALIZADA },
                         new[] { "ALTA", "ADUANA", "LIBERADA-CANC", "LIBERADA-EC", "LIBERADA-EG", "FACTURADA", "ANUL", "SUMARIO", "OCULTA", "SUMARIO-VIEJO", "X-CONT-1" }.Select(Estado));
            // LIBERADA-CANC takes CANC's day 7 over its day-6 cumplido. LIBERADA-EC takes
            // precumplido's day 7 over a later cumplido and CANC. LIBERADA-EG has only cumplido,
            // day 6.
            Assert.Equal(new DateTime?[] { Dia(7), Dia(7), Dia(6) }, new[] { "LIBERADA-CANC", "LIBERADA-EC", "LIBERADA-EG" }.Select(N => C[N].FechaEstadoLiberada));
            // SUMARIO is archived on its recepción date (day 2) and SUMARIO-VIEJO on its
            // facturación date (day 40). FACTURADA, which is not archived, has none.
            Assert.Equal((Dia(2), Dia(40)), (C["SUMARIO"].FechaEstadoArchivada, C["SUMARIO-VIEJO"].FechaEstadoArchivada));
            Assert.Null(C["FACTURADA"].FechaEstadoArchivada);
            // FechaEstadoMaxima is the latest state date: creation for ALTA, PRES for ADUANA,
            // facturación for FACTURADA.
            Assert.Equal(new DateTime?[] { Dia(20), Dia(8), Dia(3) }, new[] { "ALTA", "ADUANA", "FACTURADA" }.Select(N => C[N].FechaEstadoMaxima));
        }

        [Fact]
        public void GenerarAlertas_UnaPorFechaDeEstadoDeLasCarpetasRecientes()
        {
            Crear();
            var Reciente = Carpeta("C1", 1, EstadoAlritroEnum.Liberada, Hoy.AddDays(-3));
            Reciente.FechaEstadoOficializadaSIMI = Hoy.AddDays(-2);
            Reciente.FechaEstadoLiberada = Hoy.AddDays(-1);
            var Anulada = Carpeta("C2", 1, EstadoAlritroEnum.ANULADA, Hoy.AddDays(-2));
            // C1 has recent alta, SIMI oficialización and liberation dates. C2 is annulled, and
            // C3's alta was six days ago. Only C1 is expected to produce alerts.
            Insertar(null, Reciente, Anulada, Carpeta("C3", 1, EstadoAlritroEnum.Alta, Hoy.AddDays(-6)));

            Procesador.GenerarAlertas();
            // Running twice still leaves three rows, so alerts already written are not added
            // again. C1's dates become EstadoID 1, 2 and 4.
            Procesador.GenerarAlertas();

            Assert.Equal(new[] { ("C1", 1, Hoy.AddDays(-3)), ("C1", 2, Hoy.AddDays(-2)), ("C1", 4, Hoy.AddDays(-1)) }, Alertas());
        }

        [Fact]
        public void ProcesarAlertas_CuentaLasAlertasDeCadaDiaDeLaSemana()
        {
            Crear();
            Insertar(null, Seguimiento(1, "C1"), Carpeta("C1", 1, EstadoAlritroEnum.Oficializada, Hoy), Carpeta("C2", 2, EstadoAlritroEnum.Liberada, Hoy),
                     Carpeta("C3", 1, EstadoAlritroEnum.ANULADA, Hoy),
                     new Alritro_Alerta { Carpeta = "C1", EstadoID = 1, Fecha = Hoy.AddHours(8) }, new Alritro_Alerta { Carpeta = "C1", EstadoID = 2, Fecha = Hoy.AddHours(9) },
                     new Alritro_Alerta { Carpeta = "C2", EstadoID = 4, Fecha = Hoy.AddHours(10) }, new Alritro_Alerta { Carpeta = "C3", EstadoID = 1, Fecha = Hoy.AddHours(10) });

            // For today, C1 counts once as import alta and once as oficializada, C2 as export
            // liberada, and the annulled C3 not at all. The second run adds C2's new alta and must
            // refresh the counts instead of duplicating rows.
            Procesador.ProcesarAlertas();
            Insertar(null, new Alritro_Alerta { Carpeta = "C2", EstadoID = 1, Fecha = Hoy.AddHours(11) });
            Procesador.ProcesarAlertas();

            var Filas = Alritro_Home_AlertasDA.Seleccionar(new List<string> { "D1" }, new List<string> { "I1" });
            // There is one row per date from ObtenerListaFechasAlertas, including days with no
            // alerts.
            Assert.Equal(FechasLogica.ObtenerListaFechasAlertas().OrderBy(F => F), Filas.Select(F => F.Fecha).OrderBy(F => F));
            var DeHoy = Filas.Single(F => F.Fecha == Hoy);
            Assert.Equal(("D1", "I1", 1, 1, 0, 1, 1), (DeHoy.CuitDespachante, DeHoy.CuitImpoExpo, DeHoy.CantidadImpoAlta, DeHoy.CantidadImpoOficializada, DeHoy.CantidadImpoAduana, DeHoy.CantidadExpoAlta, DeHoy.CantidadExpoLiberada));
        }

        [Fact]
        public void ProcesarHome_CuentaImposExposYArchivadas()
        {
            Crear();
            // The imports counted are I-1 and the 150-day-old I-2. I-VIEJA is past 200 days and
            // I-OCULTA is hidden. Among exports only E-1 counts, since E-VIEJA is past 90 days.
            // Archived folders are counted separately per ambit, and OTRO belongs to D2.
            Insertar(null, Seguimiento(1, "C1"), Carpeta("I-1", 1, EstadoAlritroEnum.Alta, Hoy), Carpeta("I-2", 1, EstadoAlritroEnum.Liberada, Hoy.AddDays(-150)),
                     Carpeta("I-ARCH", 1, EstadoAlritroEnum.Archivada, Hoy), Carpeta("I-VIEJA", 1, EstadoAlritroEnum.Alta, Hoy.AddDays(-201)),
                     Carpeta("I-OCULTA", 1, EstadoAlritroEnum.OCULTA, Hoy), Carpeta("E-1", 2, EstadoAlritroEnum.Alta, Hoy),
                     Carpeta("E-VIEJA", 2, EstadoAlritroEnum.Alta, Hoy.AddDays(-91)), Carpeta("E-ARCH", 2, EstadoAlritroEnum.Archivada, Hoy),
                     Carpeta("OTRO", 1, EstadoAlritroEnum.Alta, Hoy, "D2"));

            Procesador.ProcesarHome();

            using (var Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                // Single makes the test fail unless exactly one Alritro_Home row was written.
                var Home = Conexion.Query<Alritro_Home>("select * from Alritro_Home").Single();
                Assert.Equal(("D1", "I1", 2, 1, 2, 1, 1), (Home.CuitDespachante, Home.CuitImpoExpo, Home.CantidadImpos, Home.CantidadExpos, Home.CantidadArchivadas, Home.CantidadArchivadasImpo, Home.CantidadArchivadasExpo));
            }
        }

        [Fact]
        public void EliminarAntiguos_BorraImposDeMasDe200DiasYExposDeMasDe90()
        {
            Crear();
            Insertar(null, Carpeta("I-201", 1, EstadoAlritroEnum.Alta, Hoy.AddDays(-201)), Carpeta("I-199", 1, EstadoAlritroEnum.Alta, Hoy.AddDays(-199)),
                     Carpeta("E-91", 2, EstadoAlritroEnum.Alta, Hoy.AddDays(-91)), Carpeta("E-89", 2, EstadoAlritroEnum.Alta, Hoy.AddDays(-89)));

            // Imports older than 200 days and exports older than 90 are deleted. The 199- and
            // 89-day folders must survive, which pins both boundaries.
            Procesador.EliminarAntiguos();

            Assert.Equal(new[] { "E-89", "I-199" }, Carpetas().Keys.OrderBy(K => K));
        }
    }
}
