/*
 * Holds one shared StockStructureManager, created when the class is first used.
 */
using System.Collections.Generic;
using FO.Data;

namespace FO.Module_Stores
{
    public static class StockStructure
    {
        public static readonly StockStructureManager List = new StockStructureManager();
    }
}
