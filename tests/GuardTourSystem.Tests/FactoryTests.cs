/*
 * Checks that ChooseFactory, with the factory name configured for the tests, returns an
 * AccessFactory.
 */
using DALFactory;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class FactoryTests
    {
        [Fact]
        public void ChooseFactoryGivesTheFactoryThatFactoryNameNames()
        {
            Assert.IsType<AccessFactory>(AbstractFactory.ChooseFactory());
        }
    }
}
