// Does the host's part for the add-in, through the host ERP stand-in in stubs/: a web user's
// session with a few payroll elements, both panels created with Session assigned, their
// properties shown, the "i" button and the year button pressed.
using System;
using dorbenor.skladnikiplac.UI.Extenders;
using dorbenor.skladnikiplac.UI.Utils;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Place;
using Soneta.Types;

// Builds one employee with a start date, makes them the web user's host, and records five payroll
// elements in the session. Both panels read that same session: their values are printed, the PPO
// panel's info dialog is shown, and then both step back a year and print again.
int rok = Date.Today.Year;
var session = new Session();
var pracownik = new Pracownik { ID = 1 };
pracownik.Features["WorkStart"] = new Date(2019, 3, 10);
session.GetKadry().Pracownicy.Add(pracownik);
session.Login.WebUserInstance = new WebUser { Host = pracownik };

var pulpit = new ListaPlac();
pulpit.Features["Pulpit"] = true;
// Each element belongs to the one employee, is coded by a definition such as WYN or PPO, reaches
// its list through a payout row, and carries separate employer and employee PPK amounts.
void Dodaj(Date data, string kod, decimal wartosc, decimal pracodawcy, decimal pracownika, ListaPlac lista)
{
    var element = new WypElement { Pracownik = pracownik, Data = data, Wartosc = (Currency)wartosc };
    element.Definicja = new DefinicjaElementu { Kod = kod };
    element.Wyplata = new PlaceModule.WyplataRow { ListaPlac = lista };
    element.Podatki.PPK.Pracodawcy = (Currency)pracodawcy;
    element.Podatki.PPK.Pracownika = (Currency)pracownika;
    session.GetPlace().WypElementy.Add(element);
}
Dodaj(new Date(rok, 1, 31), "WYN", 6000m, 90m, 120m, pulpit);
Dodaj(new Date(rok, 2, 28), "WYN", 6000m, 90m, 120m, pulpit);
Dodaj(new Date(rok, 3, 31), "PPO", 240m, 0m, 0m, pulpit);
// Unlike the rest, this element sits on a new list without the Pulpit feature, and the next one is
// dated in the previous year.
Dodaj(new Date(rok, 4, 30), "PPO", 500m, 50m, 50m, new ListaPlac());
Dodaj(new Date(rok - 1, 12, 31), "PPO", 180m, 60m, 80m, pulpit);

var ppk = new InformacjePPKDashboardExtender { Session = session };
var ppo = new InformacjePPODashboardExtender { Session = session };
void Pokaz()
{
    Console.WriteLine($"PPK {ppk.Rok}: SumaPPK {ppk.SumaPPK}, PracodawcaPPK {ppk.PracodawcaPPK}, PracownikPPK {ppk.PracownikPPK}");
    Console.WriteLine($"PPO {ppo.Rok}: WorkStart {ppo.WorkStart}, StazPracyWorkStart {ppo.StazPracyWorkStart}, KwotaPPO {ppo.KwotaPPO}");
}
Pokaz();
var info = ppo.Info();
Console.WriteLine($"[{ppo.InfoCaption}] {info.Caption}{Environment.NewLine}{info.Text}");
// Each panel is stepped back on its own; Pokaz then prints both panels' Rok and values again.
ppk.OdejmijRok();
ppo.OdejmijRok();
Pokaz();
Console.WriteLine($"Tools.Version {Tools.Version}");
