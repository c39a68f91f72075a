using System;
using Autodesk.UI.Windows.Input;
using Xunit;

namespace UI.Windows.Tests
{
    public class DelegateCommandTests
    {
        [Fact]
        public void Execute_HandsItsParameterToTheAction()
        {
            object received = null;
            var command = new DelegateCommand(parameter => received = parameter);

            command.Execute("value");

            Assert.Equal("value", received);
        }

        [Fact]
        public void CanExecute_FollowsThePredicate_AndIsTrueWithoutOne()
        {
            var guarded = new DelegateCommand(_ => { }, parameter => (int) parameter > 0);

            Assert.True(guarded.CanExecute(1));
            Assert.False(guarded.CanExecute(0));
            Assert.True(new DelegateCommand(_ => { }).CanExecute(null));
        }

        [Fact]
        public void Constructor_RejectsANullAction()
        {
            Assert.Throws<ArgumentNullException>(() => new DelegateCommand(null, _ => true));
        }

        [Fact]
        public void RaiseCanExecuteChanged_RaisesTheEventWithTheCommandAsSender()
        {
            var command = new DelegateCommand(_ => { });
            object sender = null;
            command.CanExecuteChanged += (s, e) => sender = s;

            command.RaiseCanExecuteChanged();

            Assert.Same(command, sender);
        }
    }
}
