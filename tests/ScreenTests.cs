using Xunit;

namespace Tests
{
    /// <summary>Screen jobs run as a user runs them, from the program's start.</summary>
    public class ScreenTests
    {
        [Fact]
        public void Demo_tree_opens_the_documents_of_a_node()
        {
            using var user = new User();
            user.Login();
            user.Sees("УСІ ДОКУМЕНТИ  1");
            user.Do("tap Службові записки");
            user.Sees("СЗ-1  01.03.2024  Про відпустку");
        }
    }
}
