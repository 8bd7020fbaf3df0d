/*
 * Adds a paged view list and number lookups for devices. Each call casts the inherited service to
 * IGT_DEVICEService and returns its result unchanged.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_DEVICEManager : CommonManager<GT_DEVICE>, IGT_DEVICEManager
    {
        public List<View_GT_DEVICE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_DEVICEService)ICommonService).GetViewListByDeptAndPage(departMent_Number, pageIndex, pageSize, out recordCount);
        }


        /// <summary>
        /// The overload taking an id returns View_GT_DEVICE; the one-argument overload below
        /// returns the plain GT_DEVICE entity.
        /// </summary>
        public View_GT_DEVICE GetOneByNumber(string number, object id)
        {
            return ((IGT_DEVICEService)ICommonService).GetOneByNumber(number, id);
        }
        public GT_DEVICE GetOneByNumber(string number)
        {
            return ((IGT_DEVICEService)ICommonService).GetOneByNumber(number);
        }
    }
}
