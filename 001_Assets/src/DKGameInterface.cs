/*
 * Contract for starting the game and loading typed Unity assets by folder, asset and bundle name.
 */
using UnityEngine;
public interface DKGameInterface
{
    void StartGame();

    T ResourceLoad<T>(string folderName, string assetName, string bundleName) where T : UnityEngine.Object;
}
