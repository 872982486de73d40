// Stands in for FloodedRenderEngine's ThreadSafeContentManager (the maker's engine): a
// ContentManager that screens load through from worker threads.
using System;
using Microsoft.Xna.Framework.Content;

namespace FloodedRenderEngine.Helpers
{
	public class ThreadSafeContentManager : ContentManager
	{
		private readonly object loadLock = new object();

		public ThreadSafeContentManager(IServiceProvider serviceProvider, string rootDirectory)
			: base(serviceProvider, rootDirectory)
		{
		}

		// The cache is read and written under the lock. The asset is read outside it: on a worker
		// thread MonoGame makes graphics resources by waiting on the game thread, which would
		// deadlock if the game thread were waiting for the lock.
		public override T Load<T>(string assetName)
		{
			string key = assetName.Replace('\\', '/');
			lock (loadLock)
			{
				object loaded;
				if (LoadedAssets.TryGetValue(key, out loaded) && loaded is T)
					return (T)loaded;
			}
			T asset = ReadAsset<T>(assetName, null);
			lock (loadLock)
				LoadedAssets[key] = asset;
			return asset;
		}
	}
}
