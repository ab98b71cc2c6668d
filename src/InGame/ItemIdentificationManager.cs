/*
 * Tracks which item masters the player has identified, as a reactive list of master ids that
 * publishes additions and keeps an array snapshot for cheap reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace InGame
{
  public class ItemIdentificationManager
  {
    /// <summary>
    /// 識別済みのアイテムマスターIDの一覧。
    /// </summary>
    ReactiveCollection<int> _identifiedMasterIds;
    /// <summary>
    /// Replaced with a new array on each count change; callers of GetIdentifiedMasterIds receive
    /// this shared instance.
    /// </summary>
    int[] _cachedIdentifiedMasterIds;

    public ItemIdentificationManager(IEnumerable<int> initialIdentifiedMasterIds)
    {
      _identifiedMasterIds = new ReactiveCollection<int>();
      // Initial ids are added as given, without the duplicate check that Identify applies.
      foreach (var id in initialIdentifiedMasterIds.EmptyIfNull())
      {
        _identifiedMasterIds.Add(id);
      }
      // Passing true emits the current count on subscribe, so the snapshot exists right after
      // construction, even for an empty list; after that, each add refreshes it.
      _identifiedMasterIds.ObserveCountChanged(true).Subscribe(n =>
      {
        _cachedIdentifiedMasterIds = _identifiedMasterIds.ToArray();
      });
    }

    /// <summary>
    /// 識別済みのアイテムのマスターID一覧。
    /// </summary>
    public IEnumerable<int> Items => _identifiedMasterIds;

    /// <summary>
    /// アイテムが識別された場合はそのアイテムのマスターIDが返ってくる。
    /// </summary>
    public IObservable<CollectionAddEvent<int>> ObserveIdentify()
    {
      return _identifiedMasterIds.ObserveAdd();
    }

    /// <summary>
    /// アイテムを識別する。
    /// </summary>
    public void Identify(int masterId)
    {
      // Skipping known ids keeps duplicates out of the list, so ObserveIdentify reports each newly
      // identified master id once.
      if (IsIdentified(masterId))
      {
        return;
      }

      _identifiedMasterIds.Add(masterId);
    }

    /// <summary>
    /// 指定のアイテムが識別されているかどうかを取得する。
    /// </summary>
    public bool IsIdentified(int masterId)
    {
      // Linear search over the list.
      return _identifiedMasterIds.IndexOf(masterId) != -1;
    }

    /// <summary>
    /// 識別されてるアイテムのマスターID一覧を取得する。
    /// </summary>
    public int[] GetIdentifiedMasterIds()
    {
      // 毎回ToArrayしないようにキャッシュを返す
      return _cachedIdentifiedMasterIds;
    }
  }
}
