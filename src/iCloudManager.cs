/*
 * Syncs progress (unlocked book and level, and the used-hint count) between PlayerPrefs and the
 * plugin's cloud key-value store. One persistent instance signs in the local game-services user at
 * start when the cloud option is on. After sign-in, or when the store finishes initialising,
 * checkValue and checkHintValue copy the more advanced side over the other. A failed or missing
 * sign-in turns the cloud option off and disables the home screen's cloud button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class iCloudManager : MonoBehaviour {
	public static iCloudManager instance;

	/// <summary>
	/// Values are saved as doubles and cast back to int when read.
	/// </summary>
	string levelKey = "Level_Key";
	string bookKey = "Book_Key";
	string hintKey = "Hint_Key";

	// Use this for initialization
	void Start () {

        // The singleton is set up in Start, and a duplicate destroys itself before doing any cloud
        // work.
        if (instance == null) {

			instance = this;
			DontDestroyOnLoad(gameObject);
			
			if(PlayerPrefManager.isiCloudOn()){
				InitialiseiCloud();
			}
		}
		else {
			
			Destroy(gameObject);
		}
	}

	public void InitialiseiCloud(){

		// Does nothing when the user is already signed in; otherwise the callback either syncs or
		// turns the cloud option off.
		if(!NPBinding.GameServices.LocalUser.IsAuthenticated){
			NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) => {
					
				print("Authenticate Start");
				print(NPBinding.GameServices.LocalUser.IsAuthenticated);
				print(NPBinding.GameServices.LocalUser);
				print(_error);
				if (_success)
					{
						if(NPBinding.GameServices.LocalUser.IsAuthenticated){
							checkValue();
							checkHintValue();
						}
						else{
							PlayerPrefManager.updateiCloud(false);
							HomeManager.instance.disableButton(HomeManager.instance.iCloudButton.transform);
						}
						
					}
					else
					{
						PlayerPrefManager.updateiCloud(false);
						HomeManager.instance.disableButton(HomeManager.instance.iCloudButton.transform);
						print(_error);

					}
				});
		}
	}

	void OnEnable(){
		CloudServices.KeyValueStoreDidInitialiseEvent		+= OnKeyValueStoreInitialised;
        print("On enable");

    }
    void OnDisable(){

        print("On disable");

        CloudServices.KeyValueStoreDidInitialiseEvent -= OnKeyValueStoreInitialised;
    }

	
	/// <summary>
	/// The isDone argument is not read, so the outcome depends only on whether the user is signed
	/// in.
	/// </summary>
	void OnKeyValueStoreInitialised(bool isDone){
		
		if(NPBinding.GameServices.LocalUser.IsAuthenticated){
			checkValue();
			checkHintValue();
		}
		else{
			PlayerPrefManager.updateiCloud(false);
			HomeManager.instance.disableButton(HomeManager.instance.iCloudButton.transform);
		}
	}

	/// <summary>
	/// When the user is not signed in, this starts sign-in instead, and the achievements UI only
	/// opens on a later call.
	/// </summary>
	public void showAchievemnetUI(){
		if(NPBinding.GameServices.LocalUser.IsAuthenticated){
			NPBinding.GameServices.ShowAchievementsUI((string error) => {
				print(error);
			});
		}
		else{
			InitialiseiCloud();
		}
	}
	
	public void checkInitialized(){
		
		if(!NPBinding.GameServices.LocalUser.IsAuthenticated){
			InitialiseiCloud();
		}
	}

	
	public void checkValue(){
		
		
		if(!PlayerPrefManager.isiCloudOn()){
			return;
		}
		
		
		int cloud_level = (int)NPBinding.CloudServices.GetDouble(levelKey);
		int cloud_book = (int)NPBinding.CloudServices.GetDouble(bookKey);
		
		
		int local_level = PlayerPrefManager.getUnlockedLevelInt();
		int local_book = PlayerPrefManager.getUnlockedBookInt();
		
		// The book is compared first and the level only within the same book. For example, local
		// book 2 level 5 against cloud book 1 level 9 pushes the local values up, while local book
		// 1 level 3 against cloud book 1 level 7 writes the cloud values locally.
		if(local_book > cloud_book){
			NPBinding.CloudServices.SetDouble(levelKey, local_level);
			NPBinding.CloudServices.SetDouble(bookKey, local_book);
		}
		else if(local_book == cloud_book){
			
			if(cloud_level < local_level ){
				NPBinding.CloudServices.SetDouble(levelKey, local_level);
				NPBinding.CloudServices.SetDouble(bookKey, local_book);
			}
			else if(cloud_level != local_level){
				PlayerPrefManager.setUnlockedLevelIndex(cloud_level);
				PlayerPrefManager.setUnlockedBookIndex(cloud_book);
				
				// Whenever cloud progress is taken, "isFirstTime" is created with 0 if it is
				// missing.
				if(!PlayerPrefs.HasKey("isFirstTime")){
					PlayerPrefs.SetInt("isFirstTime",0);
				}
			}
			else{
				if(!PlayerPrefs.HasKey("isFirstTime")){
					// When the two sides match, the flag is set only if progress has moved past
					// book 0 level 1.
					if(local_book != 0 || local_level != 1){
						PlayerPrefs.SetInt("isFirstTime",0);
					}
				}
			}
		}
		else{
			PlayerPrefManager.setUnlockedLevelIndex(cloud_level);
			PlayerPrefManager.setUnlockedBookIndex(cloud_book);
			
			if(!PlayerPrefs.HasKey("isFirstTime")){
				PlayerPrefs.SetInt("isFirstTime",0);
			}
		}
	}
	
	
	public void checkHintValue(){
		if(!PlayerPrefManager.isiCloudOn()){
			return;
		}
		int ch = (int)NPBinding.CloudServices.GetDouble(hintKey);
		int local_hint = PlayerPrefManager.getUsedHintCount();
		
		// The larger count wins in either direction, and equal counts change nothing: cloud 4
		// against local 2 sets the local count to 4.
		if(ch > local_hint){
			PlayerPrefManager.setUsedHintCount(ch);
		}
		else if(ch < local_hint){
			NPBinding.CloudServices.SetDouble(hintKey, local_hint);		
		}
		
	}

	/// <summary>
	/// Must be run with StartCoroutine; it waits one second before syncing.
	/// </summary>
	public IEnumerator checkWithDelay(){
		yield return new WaitForSeconds(1);
		checkValue();
		checkHintValue();
	}
	
	public void removeAll(){
		
		print("All Data clear");
		// This wipes every PlayerPrefs key, including saved prices and purchase flags, not only
		// the synced values.
		PlayerPrefs.DeleteAll();
		NPBinding.CloudServices.RemoveKey(hintKey);
		NPBinding.CloudServices.RemoveKey(levelKey);
		NPBinding.CloudServices.RemoveKey(bookKey);
		
	}
}
