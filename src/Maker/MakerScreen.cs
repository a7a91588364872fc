/*
 * Screen for building a custom bug. Get validates the purchase, stores a new MadeBeetleItem built
 * from the preview's part prefabs and the typed name, charges bug coins and returns to Collection.
 * Randomize hands off to the parts selector.
 */
namespace Maker {
    using Hive;

    public class MakerScreen : SceneScreen {
        public TextEditor TextEditor;
        public BeetlePreview Preview;
        public PartsSelector PartsSelector;
        public TotalPrice TotalPrice;

        public void Exit() {
            SceneManager.Instance.SwitchScene(
                new AnimationOutTransition(this.gameObject.scene, "AnimationOut"),
                new AnimationInTransition("Collection", animation: "AnimationIn"));
        }

        /// <summary>
        /// Checks run in this order: price, then empty name, then duplicate name. Each failure
        /// shows a 1.8 s warning and leaves coins and the collection untouched.
        /// </summary>
        public void Get() {
            if(Player.Instance.BugCoins < TotalPrice.Value) {
                WarningMessage.Show("Not enough bug coins", 1.8f);
                return;
            }

            if(string.IsNullOrEmpty(TextEditor.Text)) {
                WarningMessage.Show("Name a bug first", 1.8f);
                return;
            }

            Player.MadeBugCollection madeBugs = Player.Instance.MadeBugs;

            foreach(MadeBeetleItem item in madeBugs.All) {
                // Exact, case-sensitive match, so "Bob" and "bob" can both exist.
                if(item.Name == TextEditor.Text) {
                    WarningMessage.Show(string.Format("The bug named \"{0}\" already exist", item.Name), 1.8f);
                    return;
                }
            }

            string[] results = Preview.Prefabs;
            // Preview.Prefabs entries go to the constructor in the order 1, 0, 2; keep that
            // mapping if the array layout changes.
            MadeBeetleItem beetle = new MadeBeetleItem(results[1], results[0], results[2], TextEditor.Text);
            madeBugs.Add(beetle);
            Player.Instance.BugCoins -= TotalPrice.Value;
            Exit();
        }

        public void Randomize() {
            PartsSelector.Randomize();
        }

    }

}
