/*
 * Play finds the drama master for the category, the drama with the given ID, and a libretto for
 * the character, falling back to a neutral one. PlayAsync then instantiates the drama view prefab
 * under the parent, sizes it to the parent, and awaits the view's own Play with the stored
 * resources, audio, gamepad and skip flag. Afterwards it destroys the view. IsPlaying brackets
 * that await. The path helpers read the current setting master.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using UnityEngine;
using WelneLio.Audio;
using WelneLio.Resource;

/// <summary>
/// ドラマを再生します。種類 (DramaCategory、値は DramaMaster の ID) と ID からドラマを選び、
/// キャラクターに合う台本をドラマのビュー (Prefabs/UI/DramaView) で再生して、終わったらビューを片付けます。
/// </summary>
public class DramaManager
{
	/// <summary>
	/// Called on every Play and path lookup, so the latest master data is always used.
	/// </summary>
	readonly Func<MasterRepository> _getMaster;
	readonly IResourceProvider _resources;
	readonly AudioPlayer _audioPlayer;
	readonly GamePadController _gamePad;
	readonly GameObject _parent;

	/// <param name="getMaster">マスター。</param>
	/// <param name="resources">ドラマの資源 (立ち絵、背景、音)。</param>
	/// <param name="audioPlayer">BGM と効果音を鳴らすプレイヤー。</param>
	/// <param name="gamePad">ゲームパッド (無ければ null)。</param>
	/// <param name="parent">ドラマのビューを置く親 (画面の最前面)。</param>
	public DramaManager(Func<MasterRepository> getMaster, IResourceProvider resources, AudioPlayer audioPlayer, GamePadController gamePad, GameObject parent)
	{
		_getMaster = getMaster;
		_resources = resources;
		_audioPlayer = audioPlayer;
		_gamePad = gamePad;
		_parent = parent;
	}

	/// <summary>スキップボタンを出すか。</summary>
	public bool IsSkipEnable { get; set; } = true;

	/// <summary>再生中か。</summary>
	public bool IsPlaying { get; private set; }

	/// <summary>
	/// ドラマを再生します。characterMasterId に合う台本が無ければ、キャラクターを問わない台本を再生します。
	/// 再生するドラマが無ければ何もせずに終わります。
	/// </summary>
	public Task Play(DramaCategory category, int dramaId, int? characterMasterId, CancellationToken ct)
	{
		var masters = _getMaster();
		var dramaMaster = masters.GetDrama((int)category);
		var drama = dramaMaster?.Dramas?.FirstOrDefault(x => x.Id == dramaId);
		// An exact character match wins, otherwise the first neutral libretto. With ID 5 and
		// librettos for 3 and null, the null one plays. A null characterMasterId always takes the
		// neutral branch.
		var libretto = drama?.Librettos?.FirstOrDefault(x => characterMasterId != null && x.CharacterMasterId == characterMasterId)
			?? drama?.Librettos?.FirstOrDefault(x => x.CharacterMasterId == null);
		// A missing drama master, drama, librettos list or match all end here, with a log and a
		// completed task, so callers can await every case the same way.
		if (libretto == null)
		{
			Debug.LogWarning($"DramaManager: no drama {category} ({(int)category}) #{dramaId} for character {characterMasterId}");
			return Task.CompletedTask;
		}
		// drama is non-null here, because libretto was found in it.
		return PlayAsync(drama.Title, libretto, masters.DramaSettingMaster, ct);
	}

	async Task PlayAsync(string title, DramaLibretto libretto, GameSettingMasterDrama setting, CancellationToken ct)
	{
		// Everything before the first await runs inside Play's own call, so the view exists by the
		// time Play returns its task.
		var viewObject = InGame.UnityUtils.CreateUIView(InGame.BundlePath.GetDramaView(), _parent);
		// ドラマは親 (画面) の大きさいっぱいに出します。
		var parentRect = _parent == null ? null : _parent.GetComponent<RectTransform>();
		var viewRect = viewObject.GetComponent<RectTransform>();
		// The parent's size is copied once; later changes to the parent's size are not followed.
		if (parentRect != null && viewRect != null)
		{
			viewRect.sizeDelta = parentRect.rect.size;
		}
		// Set only after the view exists. The finally clears it and destroys the view whether
		// playback completes, throws or is cancelled.
		IsPlaying = true;
		try
		{
			var view = viewObject.GetComponent<InGame.DramaView>();
			await view.Play(title, libretto, setting, _resources, _audioPlayer, _gamePad, IsSkipEnable, ct);
		}
		finally
		{
			IsPlaying = false;
			UnityEngine.Object.Destroy(viewObject);
		}
	}

	/// <summary>役者の立ち絵のプレハブのパス (資源の Drama/ 以下) です。</summary>
	public string GetActorPortraitPath(DramaActorDisplay actorDisplay) =>
		"Drama/" + actorDisplay.GetPortraitPath(_getMaster().DramaSettingMaster);

	/// <summary>役者の表情 (立ち絵のアニメーターのトリガー) です。</summary>
	public string GetActorFacialPath(DramaActorDisplay actorDisplay) =>
		actorDisplay.GetFacialPath(_getMaster().DramaSettingMaster);
}
