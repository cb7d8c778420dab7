/*
 * Tests for the PPK and PPO dashboard panels, run against the in-memory session. Each test starts
 * from the constructor's session, where the logged-in web user hosts employee 1. It then adds
 * payroll elements with Dodaj, builds a panel on that session and checks the sums or text that the
 * panel shows. xUnit creates a new instance for each test, so the employee, the lists and the
 * elements are not shared between tests.
 */
using System;
using System.Globalization;
using dorbenor.skladnikiplac.UI.Extenders;
using dorbenor.skladnikiplac.UI.Utils;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Place;
using Soneta.Types;
using Xunit;

public class PanelTests
{
    static readonly int rok = Date.Today.Year;
    readonly Session session = new Session();
    readonly Pracownik pracownik = new Pracownik { ID = 1 };
    /// <summary>
    /// Only lists whose Pulpit feature is true are expected to count; bezPulpitu is there to be
    /// left out.
    /// </summary>
    readonly ListaPlac pulpit = new ListaPlac(), bezPulpitu = new ListaPlac();

    public PanelTests()
    {
        pulpit.Features["Pulpit"] = true;
        session.GetKadry().Pracownicy.Add(pracownik);
        session.Login.WebUserInstance = new WebUser { Host = pracownik };
    }

    // Wartosc and the employer's PPK share are kwota, the employee's share twice kwota.
    void Dodaj(Date data, decimal kwota, string kod = "PPK", ListaPlac lista = null, Pracownik kto = null)
    {
        // When no list or employee is given, the element goes to the pulpit list and to employee
        // 1.
        var element = new WypElement { Pracownik = kto ?? pracownik, Data = data, Wartosc = (Currency)kwota };
        element.Definicja = new DefinicjaElementu { Kod = kod };
        element.Wyplata = new PlaceModule.WyplataRow { ListaPlac = lista ?? pulpit };
        element.Podatki.PPK.Pracodawcy = (Currency)kwota;
        element.Podatki.PPK.Pracownika = (Currency)(2 * kwota);
        session.GetPlace().WypElementy.Add(element);
    }

    [Fact]
    public void PPKSumujeSkladkiPracownikaZRokuZListPulpit()
    {
        // Only the elements of 1 and 2 count, and they lie on the first and last day of the year.
        // The employer's shares give 1+2=3, the employee's 2+4=6 and the sum 9. The elements from
        // other years, from bezPulpitu and from employee 2 are all expected to be left out.
        Dodaj(new Date(rok, 1, 1), 1);
        Dodaj(new Date(rok, 12, 31), 2);
        Dodaj(new Date(rok - 1, 12, 31), 10);
        Dodaj(new Date(rok + 1, 1, 1), 20);
        Dodaj(new Date(rok, 6, 1), 100, lista: bezPulpitu);
        Dodaj(new Date(rok, 6, 1), 1000, kto: new Pracownik { ID = 2 });

        var panel = new InformacjePPKDashboardExtender { Session = session };

        Assert.Equal(9m, panel.SumaPPK);
        Assert.Equal(3m, panel.PracodawcaPPK);
        Assert.Equal(6m, panel.PracownikPPK);
    }

    [Fact]
    public void PPOPokazujeZatrudnienieStazIKwotePPO()
    {
        // The start date falls on day 10 of the month 62 months ago, and the length of service
        // expected for it is 5 years and 1 month.
        var zatrudniony = DateTime.Today.AddMonths(-62);
        pracownik.Features["WorkStart"] = new Date(zatrudniony.Year, zatrudniony.Month, 10);
        Dodaj(new Date(rok, 3, 1), 1, "PPO");
        Dodaj(new Date(rok, 3, 1), 10, "PPO", bezPulpitu);
        Dodaj(new Date(rok, 3, 1), 100);
        Dodaj(new Date(rok - 1, 3, 1), 1000, "PPO");

        var panel = new InformacjePPODashboardExtender { Session = session };

        // WorkStart is expected in the form day.month.year, with dots between the parts.
        Assert.Equal("10." + zatrudniony.ToString("MM.yyyy"), panel.WorkStart);
        Assert.Equal("(5,1)", panel.StazPracyWorkStart);
        // Only the current-year PPO element on the pulpit list counts. The PPK element and the PPO
        // elements from bezPulpitu and from last year do not.
        Assert.Equal(1m, panel.KwotaPPO);
    }

    [Fact]
    public void InfoPoPolskuTylkoWPolskiejKulturze()
    {
        // One panel is reused, so Info() is expected to follow the UI culture in force at each
        // call.
        var panel = new InformacjePPODashboardExtender { Session = session };
        var kultura = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("pl-PL");
            Assert.Equal("Uprawnienia do PPO", panel.Info().Caption);
            Assert.StartsWith("Uprawnienia do PPO (staż pracy", panel.Info().Text);
            CultureInfo.CurrentUICulture = new CultureInfo("en-GB");
            Assert.Equal("PPO entitlements", panel.Info().Caption);
            Assert.StartsWith("Eligibility to PPO", panel.Info().Text);
        }
        finally
        {
            // The previous culture is restored so that later tests on this thread do not run in
            // pl-PL or en-GB.
            CultureInfo.CurrentUICulture = kultura;
        }
    }

    [Fact]
    public void RokWsteczIDoPrzoduLiczyPanelePonownie()
    {
        Dodaj(new Date(rok, 3, 1), 1, "PPO");
        // Both elements are coded PPO, yet the PPK sums count them. Last year gives 10+20=30 and
        // this year gives 1+2=3.
        Dodaj(new Date(rok - 1, 3, 1), 10, "PPO");
        var ppk = new InformacjePPKDashboardExtender { Session = session };
        var ppo = new InformacjePPODashboardExtender { Session = session };

        // Each step changes Rok, and the sums are expected to be recomputed without building a new
        // panel.
        ppk.OdejmijRok();
        ppo.OdejmijRok();
        Assert.Equal(rok - 1, ppk.Rok);
        Assert.Equal(30m, ppk.SumaPPK);
        Assert.Equal(10m, ppo.KwotaPPO);

        ppk.DodajRok();
        ppo.DodajRok();
        Assert.Equal(3m, ppk.SumaPPK);
        Assert.Equal(1m, ppo.KwotaPPO);
    }

    [Fact]
    public void BezPracownikaWebowegoNieMaPracownikaAniSkladek()
    {
        Dodaj(new Date(rok, 3, 1), 1);
        // A web user whose Host is not a Pracownik is expected to give no employee.
        session.Login.WebUserInstance.Host = "operator";
        Assert.Null(new InformacjePPKDashboardExtender { Session = session }.Pracownik);

        // With no web user at all, the panel is expected to give no employee and a PPK sum of
        // zero.
        session.Login.WebUserInstance = null;
        var panel = new InformacjePPKDashboardExtender { Session = session };
        Assert.Null(panel.Pracownik);
        Assert.Equal(0m, panel.SumaPPK);
    }

    [Fact]
    public void WersjaDodatku()
    {
        Assert.Equal("1.0", Tools.Version);
    }
}
