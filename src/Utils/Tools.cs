using Soneta.Business.UI;
using Soneta.Kadry;
using Soneta.Tools;
using Soneta.Types;
using System;

namespace dorbenor.skladnikiplac.UI.Utils
{
    public static class Tools
    {
        const string _wersja_ = "1.0";

        /// <summary>
        /// Const, so any assembly that reads Version has the value copied in when it is compiled.
        /// </summary>
        public const string Version = _wersja_;

        static FromTo _ft;

        static Tools()
        {

        }

    }

}
