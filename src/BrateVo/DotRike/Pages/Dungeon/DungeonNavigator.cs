/*
 * Drives the dungeon flow as a one-state page navigator. Initialize registers the Dungeon state,
 * which runs a DungeonPage bound to the group model's dungeon data. It then waits for the page to
 * return and maps the returned NavigationType to the next transition key. An optional delegate
 * supplies the common transition, and null is returned when none is given.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation;
using TaskNavigation.Navigation;
using TaskStateMachine;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonNavigator : GroupModelStateMachinePageNavigatorBase<DungeonGroupModel>
    {
        /// <summary>
        /// May be null. The constructor default leaves it unset.
        /// </summary>
        private readonly Func<object, StateMachinePageNavigatorBase, Transition> _commonTransition;

        public DungeonNavigator(DungeonGroupModel groupModel, Func<object, StateMachinePageNavigatorBase, Transition> commonTransition = null) : base(groupModel)
        {
            _commonTransition = commonTransition;
        }

        protected override Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator)
        {
            // Returns null when no delegate was passed to the constructor.
            return _commonTransition?.Invoke(dataContext, pageNavigator);
        }

        protected override void Initialize()
        {
            // This is the only state registered, so every run of this navigator enters RunDungeon.
            this.AddState(DungeonVisualState.Dungeon, RunDungeon);
        }


        private Task<TransitionKey> RunDungeon(CancellationToken ct)
        {
            // The page's data context comes from GetDungeon, and DungeonTransition decides where
            // to go once the page finishes.
            return RunAsync<DungeonPage>(this.GroupModel.GetDungeon(), 
                DungeonTransition, ct);
        }
        private Transition DungeonTransition(DungeonPage page)
        {
            return new Transition
            {
                Transition.Item(
                    ct => page.AwaitReturn(ct),
                    navigation => {
                        // The two dungeon re-entry cases build a fresh group model, so the next
                        // run starts with different data rather than reusing this one.
                        switch(navigation)
                        {
                            case NavigationType.Title:
                                return new TransitionKey("StartupTitle");
                            case NavigationType.Tutorial:
                                var groupmodel = this.GroupModel.CreateModelForTutorial();
                                return new TransitionKey("Dungeon", groupmodel);
                            case NavigationType.Ending:
                                var endingGroupModel = this.GroupModel.CreateModelForEnding();
                                return new TransitionKey("Dungeon", endingGroupModel);
                            // Any other NavigationType value falls back to Home.
                            default:
                                return new TransitionKey("Home");
                        }

                    })
            };
        }
    }
}
