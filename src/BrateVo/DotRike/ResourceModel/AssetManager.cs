/*
 * Lazily builds and caches two resource providers, one for drama images and one for sounds. The
 * drama provider is a ResourceManager that combines an asset-bundle provider rooted at the drama
 * path with the sound provider, so the first read of Dramas also creates Sounds. The sound
 * provider is a ResourceProviderGroup wrapping one asset-bundle provider. Dispose only disposes
 * the internal CompositeDisposable.
 */
using UnityEngine;
using WelneLio.Resource;
using System;
using System.Reactive.Disposables;

namespace BrateVo.DotRike.ResourceModel
{
    public class AssetManager : IDisposable
    {
        #region Drama

        public const string DramaImagePath = "Drama";
        IResourceProvider _dramaResources;

        #endregion Drama

        #region SoundVoice

        public const string SoundPath = "Sounds";
        IResourceProvider _sounds;

        #endregion SoundVoice

        readonly CompositeDisposable _disposable = new CompositeDisposable();

        public AssetManager()
        {
        }

        public IResourceProvider Dramas
        {
            get
            {
                // Built on the first read and cached, so later reads return the same instance.
                if (_dramaResources == null)
                {
                    // The Sounds entry below is read through its property, so building the drama
                    // manager also creates and caches the sound provider, and both share that one
                    // instance.
                    var manager = new ResourceManager()
                    {
                        Children =
                        {
                            new AssetBundleResourceProvider()
                            {
                                RootPath = DramaImagePath,
                            },
                            Sounds
                        }
                    };

                    _dramaResources = manager;
                }
                return _dramaResources;
            }
        }

        public IResourceProvider Sounds
        {
            // The provider is created on the first read only; later reads return the stored
            // instance.
            get { return _sounds ?? (_sounds = GetAudioResourceProvider(SoundPath)); }
        }

        IResourceProvider GetAudioResourceProvider(string path)
        {
            // A null path leaves RootPath at the provider's default. Sounds always passes the
            // non-null SoundPath constant, so from there the root is set.
            var provider = path == null ? new AssetBundleResourceProvider() : new AssetBundleResourceProvider() { RootPath = path };
            IResourceProvider manager = new ResourceProviderGroup()
            {
                Children =
                {
                    provider,
                }
            };

            return manager;
        }

        #region Implementation of IDisposable

        /// <summary>
        /// シーン離れたらリソースへの参照を開放する
        /// </summary>
        public void Dispose()
        {
            _disposable.Dispose();
        }
        #endregion
    }
}
