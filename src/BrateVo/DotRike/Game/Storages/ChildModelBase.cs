/*
 * Base for models owned by a GameModel. The static Initialize first gives every child its parent,
 * then runs every child's Initialize hook, and returns the same array.
 */
using System.Collections.Generic;
using BrateVo.DotRike;

namespace BrateVo.DotRike.Game.Storages
{
    public abstract class ChildModelBase
    {
        private GameModel _parent;

        protected internal GameModel Parent
        {
            get
            {
                return this._parent;
            }
            private set
            {
                this._parent = value;
            }
        }

        protected virtual void Initialize()
        {
        }

        public static IEnumerable<ChildModelBase> Initialize(GameModel parent, params ChildModelBase[] children)
        {
            foreach (var model in children)
            {
                model.Parent = parent;
            }

            // All parents are set before any hook runs, so a child's Initialize that reaches a
            // sibling finds that sibling's Parent already set.
            foreach (var model in children)
            {
                model.Initialize();
            }

            return children;
        }
    }
}
