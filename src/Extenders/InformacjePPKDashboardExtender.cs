/*
 * Computes yearly PPK contribution totals for the web-logged-in employee for a dashboard.
 * Assigning Session, DodajRok or OdejmijRok each calls Execute. Execute reads the employee's
 * payroll elements dated within Rok and keeps those on payroll lists whose "Pulpit" feature is
 * true. It stores three sums in SumaPPK, PracodawcaPPK and PracownikPPK. Rok starts at the current
 * year, set at construction before Session is assigned.
 */
using Soneta.Types;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Place;
using dorbenor.skladnikiplac.UI.Utils;
using System.Linq;

namespace dorbenor.skladnikiplac.UI.Extenders
{
    public class InformacjePPKDashboardExtender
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
                // The field must be stored before Execute, since Pracownik reads it.
                session = value;
                Execute();
            }
        }

        /// <summary>
        /// Null for non-web users or when the login's host is not a Pracownik.
        /// </summary>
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

        public int Rok
        {
            get;
            set;
        } = Date.Today.Year;

        public Soneta.Types.Currency SumaPPK
        {
            get;
            set;
        }
        public Soneta.Types.Currency PracodawcaPPK
        {
            get;
            set;
        }
        public Soneta.Types.Currency PracownikPPK
        {
            get;
            set;
        }

        void Execute()
        {
            // Inclusive range from 1 January to 31 December of Rok.
            RowCondition warunek = new FieldCondition.GreaterEqual("Data", new Date(Rok, 1, 1));
            warunek &= new FieldCondition.LessEqual("Data", new Date(Rok, 12, 31));


            var listaWyplat = ((Session.GetPlace().WypElementy.WgPracownik[Pracownik][warunek]).Cast<WypElement>()).ToList();

            // The same filter runs once per sum: SumaPPK takes Składka, and the next two take the
            // Pracodawcy and Pracownika parts.
            SumaPPK = (Soneta.Types.Currency)listaWyplat.Where(x => x.Wyplata.ListaPlac.Features.GetBool("Pulpit")).Sum(x => x.Podatki.PPK.Składka);
            PracodawcaPPK = (Soneta.Types.Currency)listaWyplat.Where(x => x.Wyplata.ListaPlac.Features.GetBool("Pulpit")).Sum(x => x.Podatki.PPK.Pracodawcy); 
            PracownikPPK = (Soneta.Types.Currency)listaWyplat.Where(x => x.Wyplata.ListaPlac.Features.GetBool("Pulpit")).Sum(x => x.Podatki.PPK.Pracownika);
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
        /// Mirror of DodajRok; Rok has no lower bound.
        /// </summary>
        public void OdejmijRok()
        {
            Rok = Rok - 1;
            Execute();

        }

    }
}
