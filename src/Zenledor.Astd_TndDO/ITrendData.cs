/*
 * Carries one trend's loaded data: arguments, value styles, the first, last, min and max value
 * sets, and a prognosis.
 */
using System;

namespace Zenledor.Astd_TndDO
{
    public interface ITrendData
    {
        Object Arguments { set; get; }

        uint[] ValueStyles { set; get; }

        Object FirstValues { set; get; }

        Object LastValues { set; get; }

        Object MinValues { set; get; }

        Object MaxValues { set; get; }

        ITrendPrognosis Prognosis { set; get; }
    }
}
