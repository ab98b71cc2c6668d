/*
 * Keeps the player's option settings in one ClientConfig. It is loaded lazily from the "config"
 * key of the storage folder "Option" the first time any setting is read or written, and fixed
 * defaults are used when nothing is stored. Setters change only the in-memory object: nothing
 * reaches storage until SaveClientConfig is called, and Delete removes the whole folder. Volume,
 * handedness, dash and push-notification changes are pushed to subscribers through subjects, which
 * also announce the loaded values once when the config is first loaded.
 */
using GeneratedCommon.Repository;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using WelneLio.Inventories;
using WelneLio.Storage;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    /// <summary>
    /// オプションメニュー
    /// </summary>
    public class OptionModel : ChildModelBase
    {
        /// <summary>
        /// One JSON serializer shared by all instances and used for both reading and writing, so
        /// the stored format matches on load and save.
        /// </summary>
        private static readonly ISerializerFactory _serializer = new JsonSerializerFactory();

        /// <summary>
        /// Plain subject with no current value, so a subscriber that attaches after loading hears
        /// nothing until a volume is set.
        /// </summary>
        private Subject<ClientConfig> _volumeChanged = new Subject<ClientConfig>();
        /// <summary>
        /// Behavior subjects start at false. A subscriber that attaches before the config is loaded
        /// first gets false, then the stored value once loading runs; later subscribers get the
        /// latest value at once.
        /// </summary>
        private BehaviorSubject<bool> _isLeftHandedChanged = new BehaviorSubject<bool>(false);
        private BehaviorSubject<bool> _dashModeChanged = new BehaviorSubject<bool>(false);
        private BehaviorSubject<bool> _usePushNotificationsChanged = new BehaviorSubject<bool>(false);

        private readonly string _configStorageKey = "config";
        /// <summary>
        /// Null until the first access through Config, and never set back to null in this class.
        /// </summary>
        private ClientConfig _config = null;

        private MasterRepository Masters
        {
            get { return Parent.Masters; }
        }

        private ClientConfig Config
        {
            get
            {
                // Lazy load: the first getter or setter call on any setting triggers the storage
                // read and the initial notifications.
                if (_config == null)
                {
                    LoadClientConfig();
                }
                return _config;
            }
        }

        /// <summary>
        /// 音量変更通知
        /// </summary>
        public IObservable<ClientConfig> VolumeChanged
        {
            get
            {
                return _volumeChanged;
            }
        }

        public float BgmVolume
        {
            get
            {
                // Stored volumes are narrowed to float here; the defaults set all three to 1.0.
                return (float)Config.BgmVolume;
            }
            set
            {
                Config.BgmVolume = value;
                // Every volume setter sends the whole config object rather than the changed value,
                // so one subscription covers all three volumes. The object sent is the same
                // instance that later setters modify.
                _volumeChanged.OnNext(Config);
            }
        }
        public float SeVolume
        {
            get
            {
                return (float)Config.SeVolume;
            }
            set
            {
                Config.SeVolume = value;
                _volumeChanged.OnNext(Config);
            }
        }
        public float VoiceVolume
        {
            get
            {
                return (float)Config.VoiceVolume;
            }
            set
            {
                Config.VoiceVolume = value;
                _volumeChanged.OnNext(Config);
            }
        }

        /// <summary>
        /// サインイン済みか
        /// </summary>
        public bool IsSignin
        {
            get
            {
                return Config.IsSignin;
            }
            set
            {
                // Unlike the other settings, sign-in and language changes raise no notification.
                Config.IsSignin = value;
            }
        }

        public IObservable<bool> IsLeftHandedChanged
        {
            get
            {
                return _isLeftHandedChanged;
            }
        }
        public bool IsLeftHanded
        {
            get
            {
                return Config.IsLeftHanded;
            }
            set
            {
                Config.IsLeftHanded = value;
                // Notifies even when the value is unchanged, since there is no equality check.
                _isLeftHandedChanged.OnNext(value);
            }
        }

        public IObservable<bool> DashModeChanged
        {
            get
            {
                return _dashModeChanged;
            }
        }
        //ダッシュをOFFにしている場合はtrue
        public bool IsDashModeDisabled
        {
            get
            {
                return Config.IsDashModeDisabled;
            }
            set
            {
                Config.IsDashModeDisabled = value;
                _dashModeChanged.OnNext(value);
            }
        }

        public IObservable<bool> UsePushNotificationsChanged
        {
            get
            {
                return _usePushNotificationsChanged;
            }
        }
        public bool UsePushNotifications
        {
            get
            {
                return Config.UsePushNotifications;
            }
            set
            {
                Config.UsePushNotifications = value;
                _usePushNotificationsChanged.OnNext(value);
            }
        }

        public LanguageCode LanguageCode
        {
            get
            {
                return Config.LanguageCode;
            }
            set
            {
                Config.LanguageCode = value;
            }
        }

        public string GetLanguageDisplayName(LanguageCode languageCode)
        {
            // Looks the language up in the master data by an Identity built from the code and
            // returns its Name.
            return Masters.GetLanguage(new Identity(languageCode)).Name;
        }

        //ストレージ
        private IStorage Storage
        {
            get
            {
                return Parent.Storage;
            }
        }

        //オプションロード
        private void LoadClientConfig()
        {
            // Each call wraps the "Option" folder in a new key-value store; load and save use the
            // same folder and key.
            var storage = new LocalFolderKeyValueStorage(Storage.OpenFolder("Option"));
            var json = storage.Read(_configStorageKey);

            // Empty or missing JSON means no saved options, for example on first launch or after
            // Delete. In that case the fixed defaults are built: all three volumes 1.0 and
            // Japanese as the language.
            if (String.IsNullOrEmpty(json))
            {
                //初期値
                _config = new ClientConfig(1.0, 1.0, 1.0, LanguageCode.ja, false, true, true, false);
            }
            else
            {
                _config = _serializer.DeserializeFromString<ClientConfig>(json);
            }
            
            // Announces the loaded values so that views already subscribed pick up the stored
            // settings; this only happens on the first load.
            _volumeChanged.OnNext(_config);
            _isLeftHandedChanged.OnNext(_config.IsLeftHanded);
            _dashModeChanged.OnNext(_config.IsDashModeDisabled);
            _usePushNotificationsChanged.OnNext(_config.UsePushNotifications);
        }

        //オプション書き込み
        public void SaveClientConfig()
        {
            var storage = new LocalFolderKeyValueStorage(Storage.OpenFolder("Option"));
            
            // Serializes through Config, so saving before any setting was touched still loads or
            // builds the defaults first and writes those.
            storage.Write(_configStorageKey, _serializer.SerializeToString(Config));
        }

        /// <summary>
        /// 全データの削除
        /// </summary>
        public void Delete()
        {
            // Removes everything in the Option folder, including the stored config; the config
            // already loaded in memory is left as it is.
            Storage.OpenFolder("Option").DeleteAll();
        }
    }
}
