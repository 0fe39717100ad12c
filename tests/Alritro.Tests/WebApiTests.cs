/*
 * Calls the configuration and dispatch Web API controllers directly as plain objects and checks
 * their results. Methods that return ActionResult<T> are read through Value on success and through
 * Result on refusal. Each test first calls Crear, then seeds data with Insertar or the data-access
 * classes. It then asserts both the refused path (a missing or wrong ApiKey gives
 * UnauthorizedResult) and the accepted path using Clave. Several tests reuse one parameter object
 * and change its fields between calls, so later assertions depend on the state left by earlier
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Alritro.Datos.DA;
using Alritro.Modelo.Enums;
using Alritro.Modelo.Model;
using Alritro.Modelo.View;
using Alritro.Modelo.WebApi.Configuracion;
using Alritro.Modelo.WebApi.Despachos;
using Alritro.Servicio.Logica;
using Alritro.WebApi.Controllers;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using Xunit;
using static Alritro.Tests.BaseDePrueba;
using static Alritro.Tests.DatosTests;

namespace Alritro.Tests
{
    public class WebApiTests
    {
        /// <summary>
        /// The only key these tests expect the controllers to accept; any other value, including
        /// null or an omitted ApiKey, is expected to produce UnauthorizedResult.
        /// </summary>
        public const string Clave = "clave-de-prueba";

        [Fact]
        public void PostObtenerConfiguracion_LaGuardadaONuevaConElUsuario()
        {
            Crear();
            // Only AlertaExpoAduana is set here, yet the final assertion expects AlertaImpoAduana
            // to read back as true, so flags left unset must come back enabled.
            ConfiguracionDA.GuardarConfiguracion(new ConfiguracionView { UserId = 3, AlertaExpoAduana = false });

            var Guardada = new ConfiguracionController().PostObtenerConfiguracion(new Parametros_Configuracion_PostObtenerConfiguracion { UserId = 3, ApiKey = Clave }).Value;
            // User 4 has no saved row, so the controller is expected to build a new configuration:
            // ID 0, the requested UserId, and alerts enabled.
            var Nueva = new ConfiguracionController().PostObtenerConfiguracion(new Parametros_Configuracion_PostObtenerConfiguracion { UserId = 4, ApiKey = Clave }).Value;
            // The missing ApiKey is checked through Result because Value carries no configuration
            // when access is refused.
            Assert.IsType<UnauthorizedResult>(new ConfiguracionController().PostObtenerConfiguracion(new Parametros_Configuracion_PostObtenerConfiguracion { UserId = 3 }).Result);

            Assert.Equal((3, false, true), (Guardada.UserId, Guardada.AlertaExpoAduana, Guardada.AlertaImpoAduana));
            Assert.Equal((0, 4, true), (Nueva.ID, Nueva.UserId, Nueva.AlertaExpoAduana));
        }

        [Fact]
        public void PostGuardarConfiguracion_Guarda()
        {
            Crear();
            // PostGuardarConfiguracion returns a bare action result rather than ActionResult<T>.
            // The null read that follows proves a refused call stored nothing.
            Assert.IsType<UnauthorizedResult>(new ConfiguracionController().PostGuardarConfiguracion(new Parametros_Configuracion_PostGuardarConfiguracion { Configuracion = new ConfiguracionView { UserId = 3 }, ApiKey = "otra" }));
            Assert.Null(ConfiguracionDA.ObtenerConfiguracion(3));
            new ConfiguracionController().PostGuardarConfiguracion(new Parametros_Configuracion_PostGuardarConfiguracion { Configuracion = new ConfiguracionView { UserId = 3, AlertaImpoAlta = false, Email = "a@b.c" }, ApiKey = Clave });

            var Guardada = ConfiguracionDA.ObtenerConfiguracion(3);
            // Only AlertaImpoAlta was turned off. AlertaImpoOficializada was never set, yet it is
            // expected to be saved as true.
            Assert.Equal((false, true, "a@b.c"), (Guardada.AlertaImpoAlta, Guardada.AlertaImpoOficializada, Guardada.Email));
        }

        [Fact]
        public void PostObtenerDespachos_ListaYCantidades_YArchivadas()
        {
            Crear();
            // C3 is archived and C1/C2 are not. The Alritro_Home row supplies the totals, which
            // deliberately differ from the number of seeded folders.
            Insertar(null, Carpeta("C1", 1, EstadoAlritroEnum.Alta, Hoy), Carpeta("C2", 2, EstadoAlritroEnum.Liberada, Hoy), Carpeta("C3", 1, EstadoAlritroEnum.Archivada, Hoy),
                     new Alritro_Home { CuitDespachante = "D1", CuitImpoExpo = "I1", CantidadImpos = 7, CantidadExpos = 5, CantidadArchivadasImpo = 3, CantidadArchivadasExpo = 2 });
            // With this state filter and the D1/I1 CUIT lists, only C1 and C2 are expected back.
            var Parametros = new Parametros_Despachos_PostObtenerDespachos { Pagina = 1, CantidadPorPagina = 10, CuitsDespachantes = D1, CuitsImpoExpo = I1, EstadosAlritroID = new List<int> { 1, 4 }, TraerCantidades = true };

            Assert.IsType<UnauthorizedResult>(new DespachosController().PostObtenerDespachos(Parametros).Result);
            Parametros.ApiKey = Clave;
            var Lista = new DespachosController().PostObtenerDespachos(Parametros).Value;
            Assert.Equal(new[] { "C1", "C2" }, Lista.Despachos.Select(D => D.IdentificadorPropio));
            // The counts 7 and 5 come from the Alritro_Home row, not from the two folders
            // returned, because TraerCantidades is set.
            Assert.Equal((7, 5), (Lista.CantidadImpos, Lista.CantidadExpos));

            // Setting Archivadas switches the listing to the archived folder C3. It also switches
            // the totals to the archived columns of the same row, 3 and 2.
            Parametros.Archivadas = true;
            Lista = new DespachosController().PostObtenerDespachos(Parametros).Value;
            Assert.Equal("C3", Assert.Single(Lista.Despachos).IdentificadorPropio);
            Assert.Equal((3, 2), (Lista.CantidadImpos, Lista.CantidadExpos));
            // An empty CUIT list acts as a filter that matches nothing; it does not remove the
            // filter.
            Parametros.CuitsImpoExpo = new List<string>();
            Assert.Empty(new DespachosController().PostObtenerDespachos(Parametros).Value.Despachos);
        }

        [Fact]
        public void PostObtenerAlertas_AlertasConSuDespachoYCantidades_SegunLaConfiguracion()
        {
            Crear();
            // C1 gets three alerts. The one dated nine days back is expected to be excluded, and
            // the remaining two should come back newest first. The C2 alert only appears once
            // AmbitoID is changed to 2.
            Insertar(null, Carpeta("C1", 1, EstadoAlritroEnum.Oficializada, Hoy.AddDays(-2)), Carpeta("C2", 2, EstadoAlritroEnum.Alta, Hoy.AddDays(-1)),
                     new Alritro_Alerta { Carpeta = "C1", EstadoID = 1, Fecha = Hoy.AddDays(-2) }, new Alritro_Alerta { Carpeta = "C1", EstadoID = 2, Fecha = Hoy.AddDays(-1) },
                     new Alritro_Alerta { Carpeta = "C1", EstadoID = 1, Fecha = Hoy.AddDays(-9) }, new Alritro_Alerta { Carpeta = "C2", EstadoID = 1, Fecha = Hoy.AddDays(-1) },
                     new Alritro_Home_Alertas { CuitDespachante = "D1", CuitImpoExpo = "I1", Fecha = Hoy, CantidadImpoAlta = 4, CantidadImpoOficializada = 1, CantidadExpoAlta = 2 });
            var Parametros = new Parametros_Despachos_PostObtenerAlertas { UserId = 3, Pagina = 1, CantidadPorPagina = 10, CuitsDespachantes = D1, CuitsImpoExpo = I1, AmbitoID = 1, TraerCantidades = true };

            Assert.IsType<UnauthorizedResult>(new DespachosController().PostObtenerAlertas(Parametros).Result);
            Parametros.ApiKey = Clave;
            var Lista = new DespachosController().PostObtenerAlertas(Parametros).Value;
            // Order check: EstadoID 2 (yesterday) precedes EstadoID 1 (two days ago), and each
            // alert carries its folder's Despacho.
            Assert.Equal(new[] { (2, "C1"), (1, "C1") }, Lista.Alertas.Select(A => (A.EstadoID, A.Despacho.IdentificadorPropio)));
            // CantidadImpos 5 is ImpoAlta 4 plus ImpoOficializada 1, and CantidadExpos 2 is
            // ExpoAlta, both from today's Alritro_Home_Alertas row.
            Assert.Equal((5, 2), (Lista.CantidadImpos, Lista.CantidadExpos));

            // Turning off all six impo alert flags for user 3 hides the impo alerts and zeroes
            // CantidadImpos. The expo total of 2 is left untouched.
            ConfiguracionDA.GuardarConfiguracion(new ConfiguracionView { UserId = 3, AlertaImpoAlta = false, AlertaImpoOficializada = false, AlertaImpoAduana = false,
                                                                           AlertaImpoLiberada = false, AlertaImpoFacturada = false, AlertaImpoFinalizada = false });
            Lista = new DespachosController().PostObtenerAlertas(Parametros).Value;
            Assert.Empty(Lista.Alertas);
            Assert.Equal((0, 2), (Lista.CantidadImpos, Lista.CantidadExpos));
            Parametros.AmbitoID = 2;
            // With AmbitoID 2, the C2 alert is returned even though every impo flag is off.
            Assert.Equal("C2", Assert.Single(new DespachosController().PostObtenerAlertas(Parametros).Value.Alertas).Carpeta);
            // As with the listing, an empty despachante list yields no alerts.
            Parametros.CuitsDespachantes = new List<string>();
            Assert.Empty(new DespachosController().PostObtenerAlertas(Parametros).Value.Alertas);
        }

        [Fact]
        public void PostObtenerResumen_CantidadesYAlertasSegunLaConfiguracion()
        {
            Crear();
            Insertar(null, new Alritro_Home { CuitDespachante = "D1", CuitImpoExpo = "I1", CantidadImpos = 7, CantidadExpos = 5, CantidadArchivadasImpo = 3, CantidadArchivadasExpo = 2 },
                     new Alritro_Home_Alertas { CuitDespachante = "D1", CuitImpoExpo = "I1", Fecha = Hoy, CantidadImpoAlta = 4, CantidadExpoFacturada = 2 },
                     new Alritro_Home_Alertas { CuitDespachante = "D1", CuitImpoExpo = "I1", Fecha = Hoy.AddDays(-6), CantidadImpoAlta = 9 });
            ConfiguracionDA.GuardarConfiguracion(new ConfiguracionView { UserId = 3, AlertaExpoFacturada = false });

            var Parametros = new Parametros_Despachos_PostObtenerResumen { UserId = 3, CuitsDespachantes = D1, CuitsImpoExpo = I1 };
            Assert.IsType<UnauthorizedResult>(new DespachosController().PostObtenerResumen(Parametros).Result);
            Parametros.ApiKey = Clave;
            var Resumen = new DespachosController().PostObtenerResumen(Parametros).Value;

            // CantidadArchivo 5 is the archived 3 plus 2. CantidadAlertas 4 counts only today's
            // ImpoAlta: ExpoFacturada 2 is dropped by the saved configuration, and the six-day-old
            // row with 9 is not counted.
            Assert.Equal((7, 5, 5, 4), (Resumen.CantidadImpos, Resumen.CantidadExpos, Resumen.CantidadArchivo, Resumen.CantidadAlertas));
        }

        [Fact]
        public void PostSeguimiento_InsertaYActualizaSoloConLaApiKey()
        {
            Crear();
            // Sets the culture on the current thread for the rest of the test; it is not restored
            // afterwards.
            CultureInfo.CurrentCulture = new CultureInfo("es-AR");
            // Each call uses a fresh controller. The anonymous object is turned into a JObject, so
            // its member names, such as CARPETA or FECHA_CREACION, become the JSON property names
            // the controller reads.
            Func<string, object, ActionResult<int>> Enviar = (ApiKey, Registro) => new DespachosController().PostSeguimiento(
                new Parametros_Despachos_PostSeguimiento { ApiKey = ApiKey, Despacho_Seguimiento = JObject.FromObject(Registro) });
            var Registro = new { Id = 12, CARPETA = "C12", FECHA_CREACION = Hoy.AddDays(-3).AddHours(15), Empresa = "ALRITRO", CuitDespachante = "D1", CuitImpoExpo = "I1", TipoOperacion = "I", CLIENTE = (string)null, DESPACHO = "D-12" };

            Assert.IsType<UnauthorizedResult>(Enviar("otra", Registro).Result);
            Assert.IsType<UnauthorizedResult>(Enviar(null, Registro).Result);
            Assert.Null(DespachoDA.ObtenerDespachoSeguimiento(12));

            // The first accepted send returns 1, and resending the identical record returns -1.
            Assert.Equal(1, Enviar(Clave, Registro).Value);
            Assert.Equal(-1, Enviar(Clave, Registro).Value);
            // A partial record with a later FECHA_CREACION and a null DESPACHO returns 1, and
            // sending it again returns -1.
            Assert.Equal(1, Enviar(Clave, new { Id = 12, FECHA_CREACION = Hoy.AddDays(-2).AddHours(16), DESPACHO = (string)null }).Value);
            Assert.Equal(-1, Enviar(Clave, new { Id = 12, FECHA_CREACION = Hoy.AddDays(-2).AddHours(16), DESPACHO = (string)null }).Value);

            var Guardado = DespachoDA.ObtenerDespachoSeguimiento(12);
            // After the partial send, CARPETA keeps its stored value while FECHA_CREACION and
            // DESPACHO take the new values, DESPACHO becoming null. Absent properties leave fields
            // alone, but explicit nulls overwrite them.
            Assert.Equal(("C12", Hoy.AddDays(-2).AddHours(16), (string)null, (string)null), (Guardado.CARPETA, Guardado.FECHA_CREACION, Guardado.CLIENTE, Guardado.DESPACHO));
            Procesador.ProcesarCarpetas();
            // After ProcesarCarpetas, the single row found within the last 30 days has
            // FechaEstadoAlta equal to the updated creation date, not the first one sent.
            Assert.Equal(Hoy.AddDays(-2).AddHours(16), Assert.Single(Despacho_Seguimiento_CarpetaAlritroDA.SeleccionarChequearAlertas(Hoy.AddDays(-30))).FechaEstadoAlta);
        }

        [Fact]
        public void PostObtenerLinkPdfDespacho_ElLinkDelDespacho()
        {
            // No Crear or ApiKey is needed here; the link is expected to be a fixed prefix
            // followed by NroDespacho and ".pdf".
            Assert.Equal("https://despachos.example/pdf/26001IC04000001A.pdf",
                         new DespachosController().PostObtenerLinkPdfDespacho(new Parametros_Despachos_PostObtenerLinkPdfDespacho { NroDespacho = "26001IC04000001A" }));
        }
    }
}
