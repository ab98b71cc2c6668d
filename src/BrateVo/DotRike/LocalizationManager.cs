/*
 * Tracks the player's language choice in the option model and loads master data for that language.
 * Initialize must run before IsLanguageSelected means anything: it records whether a language was
 * already saved and, if not, stores a default. SetLanguageAsync builds asset-bundle providers for
 * the language and passes them to the game model to reload the masters. GetTerm then looks up
 * display text in those masters.
 */
using WelneLio.Inventories;
using WelneLio.Resource;
using WelneLio.Resource.Unity;
using BrateVo.DotRike.Game;
using System.Linq;
using GeneratedCommon.Serialization;
using BrateVo.DotRike.Game.Children;
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike {
    public class LocalizationManager {
        /// <summary>
        /// Language whose assets sit at the resource root, with no language subfolder.
        /// </summary>
        private LanguageCode UniversalLanguageCode = LanguageCode.Ja_JP;
        string _resourcePath;
        ISerializerFactory _serializer;
        GameModel _game;
        OptionModel _optionModel;

        public LocalizationManager(GameModel game, string resourcePath, ISerializerFactory serializer) {
            _game = game;
            _optionModel = _game.OptionModel;
            _resourcePath = resourcePath;
            _serializer = serializer;
            IsLanguageSelected = false;
        }

        public LanguageCode LanguageCode {
            get { return _optionModel.LanguageCode; }
        }

        public string CurrentLanguageDisplayName {
            get { return _optionModel.GetLanguageDisplayName(LanguageCode); }
        }

        public bool IsLanguageSelected {
            get;
            private set;
        }

        public LanguageMaster[] LanguageMasters {
            get {
                // ToArray returns a new array on each read.
                return _game.Masters.Languages.ToArray();
            }
        }

        public void Initialize() {
            // When nothing was saved, a default is stored and persisted, but IsLanguageSelected
            // stays false so the caller can still ask the player to choose.
            IsLanguageSelected = _optionModel.LanguageCode != LanguageCode.Undefined;
            if (!IsLanguageSelected) {
                _optionModel.LanguageCode = DetectOSLanguageSetting();
                _optionModel.SaveClientConfig();
            }
            
        }

        LanguageCode DetectOSLanguageSetting() {
            // Returns Ja_JP whatever the device setting is.
            return LanguageCode.Ja_JP;
        }

        /// <summary>
        /// 言語コードからローカライズ済みアセットをロード
        /// </summary>
        public Task SetLanguageAsync(LanguageCode languageCode, CancellationToken ct) {
            // 共有
            var group = new ResourceProviderGroup();
            // Any other language adds its subfolder, named by the lowercased enum name, ahead of
            // the shared root; Ja_JP uses only the root provider.
            if (languageCode != UniversalLanguageCode) {
                group.Children.Add(new AssetBundleResourceProvider() { RootPath = _resourcePath + "/" + languageCode.ToString().ToLower() });
            }
            group.Children.Add(new AssetBundleResourceProvider() { RootPath = _resourcePath });

            var provider = new RawDataResourceProvider(group);
            // タイミングもあるのでキャンセル検知
            if (ct.IsCancellationRequested) {
                // Cancellation is checked once, before loading. It yields a completed task rather
                // than a cancelled one, so callers cannot tell it apart from a finished load;
                // later cancellation is left to LoadMastersAsync through ct.
                return Task.CompletedTask;
            }
            return _game.LoadMastersAsync(provider, _serializer, ct);
        }
        /// <summary>
        /// Unlike Initialize, saving a code explicitly marks the language as chosen.
        /// </summary>
        public void SaveLanguageCodeSetting(LanguageCode code) {
            _optionModel.LanguageCode = code;
            _optionModel.SaveClientConfig();
            
            IsLanguageSelected = true;
        }

        public string GetTerm(string key) {
            var master = _game.Masters.GetTermDefinition(new Identity(key));
            // Throws KeyNotFoundException carrying the key instead of returning null, so a missing
            // term surfaces at the call site.
            return master != null ? master.DisplayTerm : throw new System.Collections.Generic.KeyNotFoundException(key);
        }
    }
}
