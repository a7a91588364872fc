/*
 * Keeps a static list of cross-promotion banners built from the CMS service's local JSON, plus a
 * current banner whose image is read back from internal storage. Configure fills the list from
 * cached local data and selects a banner. ProcessUpdate runs as a coroutine: it downloads each
 * remote banner whose version differs, saves the image file, copies the remote entry into local
 * data and updates the in-memory list, then drops local entries missing remotely. Callers step
 * through banners with NextBanner and read Current, which stays null until a banner's image file
 * loads.
 */
using Hive;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.IO;
using UnityEngine;

/// <summary>
/// Requires "crosspromobanner" CMS config file on the remote.
/// Usage:
/// CrossPromoBannerService.NextBanner();
/// var nextBanner = CrossPromoBannerService.Current;
/// if(nextBanner != null) {
///     // nextBanner.Data - provides you with banner info ( Name, ApplicationStoreUri )
///     // nextBanner.Texture - provides you with banner texture that was downloaded from CMS
///     GameObject.Instantiate(mBannerPrefab);
/// }
/// </summary>
public class CrossPromoBannerService : Hive.Cms.HiveCmsService
{
	/// <summary>
	/// Shared by all instances; CreateBanner matches entries by Name, so each name appears once.
	/// </summary>
	private static List<BannerData> _banners = new List<BannerData>();
    private static Banner _current;

    /// <summary>
    /// Current banner
    /// </summary>
    public static Banner Current
    {
        get { return _current; }
    }

    public override string ServiceIdentifier
    {
        get { return "crosspromobanner"; }
    }

    /// <summary>
    /// This builds the banner list from cached local data and then picks one with NextBanner. Updates
    /// run asynchronously.
    /// </summary>
    protected override void Configure()
    {
        UpdateMode = Hive.Cms.UpdateMode.Async;

        // When local data has no non-empty banners object, the list stays empty and NextBanner
        // below does nothing.
        var banners = LocalData.OptObject("banners");
        if (banners != null && banners.Count > 0)
        {
            foreach (var bannerKvp in banners)
            {
                var name = bannerKvp.Key;
                var bannerData = bannerKvp.Value.AsObject;
                CreateBanner(name, bannerData);
            }
        }

        NextBanner();
    }

	public static void NextBanner()
	{
		if(_banners.Count == 0) { return; }

		// If the current banner's data isn't found, this gives -1, which the increment turns into
		// 0. With no current banner the start is 0, so the first pick is index 1 when there are
		// two or more banners; with one banner it wraps to 0.
		int index = _current == null ? 0 : _banners.FindIndex(x => x == _current.Data );
		index++;

		if(index >= _banners.Count) { index = 0; }

		var bannerData = _banners[index];
		if(bannerData == null) { return; }

		// Reads the file saved by ConvertToTextureAndSave; if it can't be read, Current keeps its
		// previous banner.
		var bannerTex = LoadTexture(GetBannerPath(bannerData.Name));
		if(bannerTex == null) { return; }

		_current = new Banner();
		_current.Data = bannerData;
		_current.Texture = bannerTex;
	}

    protected override IEnumerator ProcessUpdate(Hive.Cms.IServiceUpdaterContext context)
    {
        // A missing remote banners object leaves local data untouched; an empty one skips
        // downloads but still clears every local entry.
        var banners_r = RemoteData.OptObject("banners");
        if (banners_r != null)
        {
            var banners_l = GetOrCreateJsonObject(LocalData, "banners");

            if (banners_r.Count > 0)
            {
                // update all banners from remote data
                yield return UpdateBanners(context, banners_l, banners_r);
            }

            // remove all local banner infos, which are not presented
            // on remote data
            ClearOldBanners(banners_l, banners_r);
        }
    }

    /// <summary>
    /// Keys are copied into a list first, so entries are removed after banners_l has been
    /// enumerated rather than during it.
    /// </summary>
    private void ClearOldBanners(Hive.Json.JsonObject banners_l, Hive.Json.JsonObject banners_r)
    {
        var name_l = new List<string>();
        foreach (var kvp in banners_l)
        {
            name_l.Add(kvp.Key);
        }

        for (int i = 0; i < name_l.Count; i++)
        {
            var name = name_l[i];
            if (!banners_r.ContainsKey(name))
                banners_l.Remove(name);
        }
    }

    private IEnumerator UpdateBanners(Hive.Cms.IServiceUpdaterContext context, Hive.Json.JsonObject banners_l, Hive.Json.JsonObject banners_r)
    {
        foreach (var item in banners_r)
        {
            var name = item.Key;
            var banner_r = item.Value.AsObject;
            var banner_l = GetOrCreateJsonObject(banners_l, name);
            // Only a changed ver triggers a download; equal versions keep the saved image and the
            // local entry.
            if (banner_r.OptInt32("ver") != banner_l.OptInt32("ver"))
            {
                var filePath = GetBannerPath(name);
                var fileUri = banner_r.OptString("img");

				Texture2D tex = null;

                // download banner
                using (var req = UnityWebRequest.Get(fileUri))
                {
                    yield return req.Send();
                    // Anything other than a 200 response without a network error leaves tex null
                    // and counts as a failure.
                    if (!req.isNetworkError && req.responseCode == 200)
						tex = ConvertToTextureAndSave(req.downloadHandler.data, filePath);
					
                }

				if (tex != null)
				{
					// The local entry is replaced only after the image is saved, so a failed
					// download keeps the old ver and is tried again on a later update.
					banners_l.Set(name, banner_r);
					CreateBanner(name, banner_r);
				}
                else
                {
					Debug.LogFormat("Failed to download banner: {0} v{1}", name, banner_r.OptInt32("ver"));
                    // The loop goes on with the remaining banners; the error is only recorded in
                    // the context.
                    context.Result = Hive.Cms.ServiceUpdaterResult.Error;
                }
            }
            // Yields one frame between banners so the work is spread across frames.
            yield return null;
        }
    }

    private Hive.Json.JsonObject GetOrCreateJsonObject(Hive.Json.JsonObject parent, string name)
    {
        var obj = parent.OptObject(name);
        if (obj == null)
        {
            obj = new Hive.Json.JsonObject();
            parent.Set(name, obj);
        }
        return obj;
    }

	/// <summary>
	/// With a name, the path is &lt;storage&gt;/banners/&lt;name&gt;.png; a null or empty name
	/// returns the storage root itself.
	/// </summary>
	private static string GetBannerPath(string name = null)
	{
		var path = ((FoundationBase)HiveFoundation.Instance).InternalStoragePath;
		if(!string.IsNullOrEmpty(name))
		{
			path = Path.Combine(Path.Combine(path, "banners"), name) + ".png";
		}
		return path;
	}

	public static int Count { get { return _banners.Count; } }

    private static BannerData GetBannerData(string name)
    {
		return _banners.Find(x => x.Name == name);
	}
	
	private static BannerData GetBannerData(int index)
	{
		return _banners[index];
	}

	/// <summary>
	/// Updates the existing entry with this name or appends a new one; only the app_gp string is
	/// read from data.
	/// </summary>
	private static BannerData CreateBanner(string name, Hive.Json.JsonObject data )
	{	
		var bannerInfo = GetBannerData(name);
		if(bannerInfo == null)
		{
			bannerInfo = new BannerData();
			_banners.Add(bannerInfo);
		}

		bannerInfo.ApplicationStoreUri = data.OptString("app_gp");
		bannerInfo.Name = name;

		return bannerInfo;
	}
	
	private static Texture2D ConvertToTextureAndSave(byte[] data, string filePath)
	{
		// LoadImage replaces the 2x2 size with the decoded image's size.
		var textureData = new Texture2D(2, 2);

		try
		{
			if (!textureData.LoadImage(data))
				return null;
		}
        catch
		{
			return null;
		}

		// The bytes are written to disk only after LoadImage has read them as an image.
		Directory.CreateDirectory(Path.GetDirectoryName(filePath));
		var fStream = StorageFileStream.Create(filePath);
		fStream.Write(data, 0, data.Length);
		fStream.Close();
		
		return textureData;
	}
	
	private static Texture2D LoadTexture(string filePath)
	{
		try
		{
			// Any failure opening or reading the file is caught and returns null, which NextBanner
			// treats as no banner.
			var fileStream = StorageFileStream.Open(filePath);
			var size = (int)fileStream.Length;
			var data = new byte[size];

			fileStream.Read(data, 0, size);
			fileStream.Close();
			var textureData = new Texture2D(2, 2);
			textureData.LoadImage(data);

			return textureData;
		}
        catch
		{
			return null;
		}	
	}
}

public class BannerData
{
    public string Name;
    public string ApplicationStoreUri;
}

public class Banner
{
    public BannerData Data;
	public Texture2D Texture;
}
