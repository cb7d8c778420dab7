/*
 * Fills a dashboard with the web employee's employment start, service length and yearly PPO total,
 * and offers an info box on PPO tiers. Assigning Session or calling DodajRok or OdejmijRok runs
 * Execute. Execute recomputes WorkStart and StazPracyWorkStart from the employee's "WorkStart"
 * date feature. It then sums Wartosc of the employee's payroll elements whose definition code is
 * "PPO", dated within Rok and on payroll lists with a true "Pulpit" feature. Info builds its text
 * separately and does not touch these fields.
 */
using Soneta.Business.UI;
using Soneta.Kadry;
using Soneta.Place;
using Soneta.Tools;
using Soneta.Types;
using Soneta.Web.Business.Workers;
using dorbenor.skladnikiplac.UI.Utils;
using System;
using System.Linq;
using Soneta.Business;

namespace dorbenor.skladnikiplac.UI.Extenders
{
    public class InformacjePPODashboardExtender
    {
        Session session;
        [Context]
        public Session Session
        {
            get
            {
                return session;
            }
            set
            {
                // Stored before Execute because Pracownik and Execute read the field.
                session = value;
                Execute();
            }
        }

        public Pracownik Pracownik
        {
            get
            {
                // sprawdzanie, czy uzytkownik jest webowy
                if (!session.Login.IsWebUser) return null;

                // pobranie pracownika z hosta
                var pracownik = session.Login.WebUserInstance.Host as Pracownik;
                if (pracownik != null)
                {
                    // odczytanie pracownika w nowej sesji (pracownik z hosta jest odczytany 'osobiscie')
                    return Session.GetKadry().Pracownicy[pracownik.ID];
                }
                return null;
            }
        }

        public string WorkStart
        {
            get;
            set;
        }

        public string StazPracyWorkStart
        {
            get;
            set;
        }

        public int Rok
        {
            get;
            set;
        } = Date.Today.Year;

        /// <summary>
        /// Always the fixed text "i".
        /// </summary>
        public string InfoCaption
        {
            get
            {
                return "i";
            }
        }

        public Soneta.Types.Currency KwotaPPO
        {
            get;
            set;
        }

        void Execute()
        {
            // Falls back to Date.Empty when Pracownik is null.
            Date poczatekPracy = Pracownik == null ? Date.Empty : Pracownik.Features.GetDate("WorkStart");

            WorkStart = poczatekPracy.ToString("dd.MM.yyyy");

            // Service is counted up to the first day of the current month, independent of Rok; the
            // normalized result's Lata and Miesiace are formatted, so Lata 3 and Miesiace 4 give
            // "(3,4)".
            var staz = new StazPracy(new FromTo(poczatekPracy, Date.Today.FirstDayMonth()), Session);
            var nstaz = staz.Normalizuj();
            StazPracyWorkStart = String.Format("({0},{1})", nstaz.Lata, nstaz.Miesiace);


            // Only elements whose definition code is "PPO" and whose date lies in Rok, both ends
            // inclusive.
            RowCondition warunek = new FieldCondition.Equal("Definicja.Kod", "PPO");
            warunek &= new FieldCondition.GreaterEqual("Data", new Date(Rok, 1, 1));
            warunek &= new FieldCondition.LessEqual("Data", new Date(Rok, 12, 31));

            var listaWyplat = (Session.GetPlace().WypElementy.WgPracownik[Pracownik][warunek]).Cast<WypElement>().ToList();
            // Elements are further kept only if their payroll list's "Pulpit" feature is true
            // before Wartosc is summed.
            KwotaPPO = (Soneta.Types.Currency)listaWyplat.Where(x => x.Wyplata.ListaPlac.Features.GetBool("Pulpit")).Sum(x => x.Wartosc);
        }

        public MessageBoxInformation Info()
        {
            string text = "";
            string caption = "";

            // The worker is used only to read the employee's UI culture.
            var pracownikInfo = new PracownikWebUserInfoWorker
            {
                Pracownik = Pracownik
            };

            // Polish text for the Polish culture, English for any other.
            if (pracownikInfo.UICulture == CoreTools.CulturePL)
            {
                caption = "Uprawnienia do PPO";
                text = "Uprawnienia do PPO (staż pracy w Norvik):" + Environment.NewLine + Environment.NewLine;
                text += "> 2 - 3 lat – 2% wynagrodzenia zasadniczego" + Environment.NewLine;  
                text += "> 3 - 5 lat – 3% wynagrodzenia zasadniczego"+ Environment.NewLine;
                text += "> 5 lat – 4% wynagrodzenia zasadniczego" + Environment.NewLine;
            }
            else
            {
                caption = "PPO entitlements";
                text = "Eligibility to PPO (employment at Norvik):" + Environment.NewLine + Environment.NewLine;
                text += "> 2 - 3 years – 2% of base salary" + Environment.NewLine;
                text += "> 3 - 5 years – 3% of base salary" + Environment.NewLine;
                text += "> 5 years – 4% of base salary" + Environment.NewLine;
            }

            return new MessageBoxInformation(null)
            {
                Caption = caption,
                Text = text
            };
        }

        /// <summary>
        /// Changes Rok and recalculates the totals for it.
        /// </summary>
        public void DodajRok()
        {
            Rok = Rok + 1;
            Execute();
        }
        /// <summary>
        /// Decrements Rok and recomputes all fields, including the service data.
        /// </summary>
        public void OdejmijRok()
        {
            Rok = Rok - 1;
            Execute();

        }
    }


}
