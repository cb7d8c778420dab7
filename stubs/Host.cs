// Stand-in for the host ERP's assemblies: a plain in-memory replacement with only the members
// that the add-in, its example and its tests call. It is not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Place;
using Soneta.Types;

namespace Soneta.Business
{
    public class ContextAttribute : Attribute
    {
    }

    public class Session
    {
        public Login Login { get; set; } = new Login();
        internal KadryModule Kadry = new KadryModule();
        internal PlaceModule Place = new PlaceModule();
    }

    public class Login
    {
        public bool IsWebUser => WebUserInstance != null;
        public WebUser WebUserInstance { get; set; }
    }

    public class WebUser
    {
        public object Host { get; set; }
    }

    public class Row
    {
        public int ID { get; set; }
        public FeatureCollection Features { get; } = new FeatureCollection();
    }

    public class FeatureCollection : Dictionary<string, object>
    {
        public bool GetBool(string name) => TryGetValue(name, out var value) && (bool)value;
        public Date GetDate(string name) => TryGetValue(name, out var value) ? (Date)value : Date.Empty;
    }

    public class RowCondition
    {
        readonly Func<object, bool> test;

        internal RowCondition(Func<object, bool> test)
        {
            this.test = test;
        }

        public bool Test(object row) => test(row);

        public static RowCondition operator &(RowCondition left, RowCondition right) => new RowCondition(row => left.Test(row) && right.Test(row));
    }

    /// <summary>
    /// Compares the value at a dotted property path of each row ("Definicja.Kod") with a value.
    /// </summary>
    public class FieldCondition : RowCondition
    {
        FieldCondition(string field, object value, Func<int, bool> accepts)
            : base(row => accepts(Comparer.Default.Compare(ValueAt(row, field), value)))
        {
        }

        static object ValueAt(object row, string path)
        {
            foreach (var name in path.Split('.'))
            {
                row = row?.GetType().GetProperty(name).GetValue(row);
            }
            return row;
        }

        public class Equal : FieldCondition
        {
            public Equal(string field, object value) : base(field, value, c => c == 0) { }
        }

        public class GreaterEqual : FieldCondition
        {
            public GreaterEqual(string field, object value) : base(field, value, c => c >= 0) { }
        }

        public class LessEqual : FieldCondition
        {
            public LessEqual(string field, object value) : base(field, value, c => c <= 0) { }
        }
    }
}

namespace Soneta.Business.UI
{
    public class MessageBoxInformation
    {
        public MessageBoxInformation(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; set; }
        public string Text { get; set; }
    }
}

namespace Soneta.Types
{
    public struct Date : IComparable
    {
        internal readonly DateTime Value;

        public Date(int year, int month, int day) : this(new DateTime(year, month, day)) { }

        Date(DateTime value)
        {
            Value = value;
        }

        public static readonly Date Empty = new Date();
        public static Date Today => new Date(DateTime.Today);
        public int Year => Value.Year;
        public Date FirstDayMonth() => new Date(Value.Year, Value.Month, 1);
        public string ToString(string format) => Value.ToString(format);
        public int CompareTo(object other) => Value.CompareTo(((Date)other).Value);
    }

    public struct Currency
    {
        readonly decimal value;

        Currency(decimal value)
        {
            this.value = value;
        }

        public static implicit operator decimal(Currency currency) => currency.value;
        public static explicit operator Currency(decimal value) => new Currency(value);
        public override string ToString() => value.ToString();
    }

    public class FromTo
    {
        public FromTo(Date from, Date to)
        {
            From = from;
            To = to;
        }

        public Date From { get; }
        public Date To { get; }
    }
}

namespace Soneta.Tools
{
    public static class CoreTools
    {
        public static readonly CultureInfo CulturePL = CultureInfo.GetCultureInfo("pl-PL");
    }
}

namespace Soneta.Kadry
{
    public class Pracownik : Row
    {
    }

    public class KadryModule
    {
        public Pracownicy Pracownicy { get; } = new Pracownicy();
    }

    public class Pracownicy : List<Pracownik>
    {
        public new Pracownik this[int id] => Find(p => p.ID == id);
    }

    public static class KadryExtensions
    {
        public static KadryModule GetKadry(this Session session) => session.Kadry;
    }

    /// <summary>
    /// Length of service of a period in whole months, which Normalizuj turns into years and months.
    /// </summary>
    public class StazPracy
    {
        public StazPracy(FromTo okres, Session session)
        {
            DateTime od = okres.From.Value, @do = okres.To.Value;
            Miesiace = (@do.Year - od.Year) * 12 + @do.Month - od.Month - (@do.Day < od.Day ? 1 : 0);
        }

        StazPracy(int lata, int miesiace)
        {
            Lata = lata;
            Miesiace = miesiace;
        }

        public int Lata { get; }
        public int Miesiace { get; }
        public StazPracy Normalizuj() => new StazPracy(Lata + Miesiace / 12, Miesiace % 12);
    }
}

namespace Soneta.Place
{
    public static class PlaceExtensions
    {
        public static PlaceModule GetPlace(this Session session) => session.Place;
    }

    public class PlaceModule
    {
        public WypElementy WypElementy { get; } = new WypElementy();

        public class WyplataRow
        {
            public ListaPlac ListaPlac { get; set; }
        }

        public class PodatkiRow
        {
            public SkładkiPPK PPK { get; } = new SkładkiPPK();
        }

        public class WypElementRow
        {
            public Pracownik Pracownik { get; set; }
            public Date Data { get; set; }
            public Currency Wartosc { get; set; }
            public DefinicjaElementu Definicja { get; set; }
            public WyplataRow Wyplata { get; set; }
            public PodatkiRow Podatki { get; } = new PodatkiRow();
        }
    }

    public class WypElement : PlaceModule.WypElementRow
    {
    }

    public class ListaPlac : Row
    {
    }

    public class DefinicjaElementu
    {
        public string Kod { get; set; }
    }

    public class SkładkiPPK
    {
        public Currency Pracodawcy { get; set; }
        public Currency Pracownika { get; set; }
        public Currency Składka => (Currency)(Pracodawcy + Pracownika);
    }

    /// <summary>
    /// The payroll elements; WgPracownik[pracownik][warunek] gives that employee's elements that meet the condition.
    /// </summary>
    public class WypElementy : List<WypElement>
    {
        public WypElementy WgPracownik => this;
        public WypElementy this[Pracownik pracownik] => Wybierz(e => pracownik != null && e.Pracownik == pracownik);
        public WypElementy this[RowCondition warunek] => Wybierz(warunek.Test);

        WypElementy Wybierz(Predicate<WypElement> warunek)
        {
            var wynik = new WypElementy();
            wynik.AddRange(FindAll(warunek));
            return wynik;
        }
    }
}

namespace Soneta.Web.Business.Workers
{
    public class PracownikWebUserInfoWorker
    {
        public Pracownik Pracownik { get; set; }

        // The current thread's UI culture, as the shared instance that CoreTools.CulturePL also is.
        public CultureInfo UICulture => CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.Name);
    }
}
