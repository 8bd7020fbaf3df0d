/*
 * Checks that SQLServerFactory hands out the SQL Server data layer's GT_PLANService for GT_PLAN.
 */
using DALFactory;
using Models;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class SqlServerFactoryTests
    {
        [Fact]
        public void SqlServerFactoryGivesSqlServerServices()
        {
            Assert.IsType<SQLServerDAL.GT_PLANService>(new SQLServerFactory().GetCommomService<GT_PLAN>());
        }
    }
}
