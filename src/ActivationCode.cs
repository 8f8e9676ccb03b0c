using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;

using SA.Common.Pattern;


public class ActivationCode : MonoBehaviour {	

	private ObscuredString platform;
	private ObscuredString gameService;
	public static ObscuredString hashKey = "HASH_KEY_PLACEHOLDER";

	private ObscuredString playerID;

	private Coroutine activationCodeCoroutine;

	public GameObject presentPrefab;
	public InputField activationCodeField;
	public GameObject alertWindowPrefab;

	private enum ActivationCodeErrorCode {
		CONNECTION_ERROR,
		INVALID_CODE,
		NO_USES_LEFT,
		ALREADY_USED
	}

	#region FIREBASE_VARIABLES

	ObscuredString firebaseDatabaseURL = "https://sample-project.example/";

	#endregion

	private void Awake() {
		// platform prefixes the player key written under ActivationCodeUsed. gameService replaces
		// the * in the signed-out message.
		platform = "Android";
		gameService = "Google Play Service";
		CheckFirebaseDependencyAndInit();
	}

	#region FIREBASE_ACTIVATION_CODE_FUNCTIONS

	private void CheckFirebaseDependencyAndInit(){
		Debug.Log(string.Format("Firebase App Dependencies = {0}", FirebaseApp.CheckDependencies()));
		// If dependencies are missing, a fix is attempted and checked again before initializing.
		// If it still fails, Firebase is left uninitialized.
		if(FirebaseApp.CheckDependencies() != DependencyStatus.Available){
			FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
				if(FirebaseApp.CheckDependencies() == DependencyStatus.Available) {
					InitializeFirebase();
				}else {
					Debug.LogError("Could not resolve all Firebase dependencies: " + FirebaseApp.CheckDependencies());
				}
			});
		}else {
			InitializeFirebase();
		}
	}

	private void InitializeFirebase(){	
		// Set up the Editor before calling into the realtime database.
		var app = FirebaseApp.DefaultInstance;
		// The configured URL is only a fallback, because a database URL from the app options
		// overrides it.
		FirebaseEditorExtensions.SetEditorDatabaseUrl(app, firebaseDatabaseURL);
		if (app.Options.DatabaseUrl != null) {
			FirebaseEditorExtensions.SetEditorDatabaseUrl(app, app.Options.DatabaseUrl);
		}

		// The database stays offline between checks. The check coroutine goes online, and both
		// callbacks take it offline again.
		FirebaseDatabase.DefaultInstance.GoOffline();
	}

	public void CheckActivationCode(){
		// A code vai ser salvo em lower case no servidor, por isso colocar o campo de texto em lower case antes de dar o match
		ObscuredString code = activationCodeField.text.ToLower();
		// Esse IsMatch verifica se a string só contem caracteres de a-z ou 0-9
		Regex regex = new Regex("^[0-9a-zA-Z]{5,}$");
		// A code needs at least five letters or digits. The uppercase range never matters after
		// ToLower.
		if (regex.IsMatch(code)) {
			// The player key is the platform, an underscore, then the game-service player id.
			// Without a signed-in player, no request is made.
			if (Singleton<UM_GameServiceManager>.Instance.Player != null) {
				// Cria a Key com o ID do Player da Plataforma especifica
				activationCodeCoroutine = StartCoroutine(CheckActivationCodeCoroutine(code, platform + "_" + Singleton<UM_GameServiceManager>.Instance.Player.PlayerId));
				// Whichever callback ends the check hides this popup again.
				LoadingPopup.instance.ActivatePopup();
			} else {
				GameObject newAlert = Instantiate(alertWindowPrefab, transform.position, transform.rotation);
				newAlert.GetComponentInChildren<AlertWindow>().alertTitle.text = MultipleLanguageDatabase.database.signedOut;
				newAlert.GetComponentInChildren<AlertWindow>().alertMsg.text = MultipleLanguageDatabase.database.signedOutMsg.Replace("*", gameService);
			}
		} else {
			GameObject newAlert = Instantiate(alertWindowPrefab, transform.position, transform.rotation);
			newAlert.GetComponentInChildren<AlertWindow>().alertTitle.text = MultipleLanguageDatabase.database.invalidCode;
			newAlert.GetComponentInChildren<AlertWindow>().alertMsg.text = MultipleLanguageDatabase.database.invalidCodeMsg;
		}
	}

	/// <summary>
	/// Starts the read chain and then waits 15 seconds. Both callbacks stop this coroutine, so the
	/// timeout error shows only if neither has run by then.
	/// </summary>
	private IEnumerator CheckActivationCodeCoroutine(string code, string playerID) {		
		// Enable Database GoOnline
		FirebaseDatabase.DefaultInstance.GoOnline();
		// Verifica na base de dados, se o código existe
		FirebaseDatabase.DefaultInstance.GetReference(string.Format("ActivationCode/{0}", code)).GetValueAsync().ContinueWith(codeReadTask => {
			if (codeReadTask.IsFaulted) {
				CheckActivationCodeErrorCallback(ActivationCodeErrorCode.CONNECTION_ERROR);
			} else if (codeReadTask.Exception != null) {
				Debug.Log(codeReadTask.Exception.ToString());
			} else if (codeReadTask.IsCompleted) {
				// Pega o resultado da primeira requisição
				DataSnapshot codeSnapshot = codeReadTask.Result;
				// Caso a requisição tenha encontrado algo e o código seja igual ao que o player tenha digitado, continua
				if (codeSnapshot.Exists && codeSnapshot.Key.ToString().Equals(code)) {
					// The code record must have item, value and usesLeft children, because their
					// values are read with ToString and int.Parse.
					Debug.Log("Code = " + codeSnapshot.Key); 
					Debug.Log("Item = " + codeSnapshot.Child("item").Value.ToString()); 
					Debug.Log("Value = " + codeSnapshot.Child("value").Value.ToString());
					Debug.Log("Usesleft = " + codeSnapshot.Child("usesLeft").Value.ToString());
					// Verifica a segunda requisição, caso exista algo no ID do player, significa que o código já foi usado
					FirebaseDatabase.DefaultInstance.GetReference(string.Format("ActivationCodeUsed/{0}/{1}", code, playerID)).GetValueAsync().ContinueWith(codeUsedReadTask => {
						if (codeUsedReadTask.IsFaulted) {
							// Caso ocorra algum erro de Conexão, printa no console e envia um alerta no app
							CheckActivationCodeErrorCallback(ActivationCodeErrorCode.CONNECTION_ERROR);
						} else if (codeUsedReadTask.IsCompleted) {
							DataSnapshot codeUsedSnapshot = codeUsedReadTask.Result;
							// An existing entry means this player already redeemed the code.
							// Outfit and photo codes are granted again unless their value is -1,
							// and no use is taken from usesLeft.
							if (codeUsedSnapshot.Exists) {
								// Caso a vontade de usar seja personalizada, outfit ou foto, não checa os Usses
								// ! -1 é usado pois quando a vontade é customizada, o valor escolhido vai ser -1
								if (codeSnapshot.Child("item").Value.ToString().Equals("outfit") || codeSnapshot.Child("item").Value.ToString().Equals("photo")) {
									if (int.Parse(codeSnapshot.Child("value").Value.ToString()) != -1) {
										CheckActivationCodeSuccessCallback(codeSnapshot.Child("item").Value.ToString(), int.Parse(codeSnapshot.Child("value").Value.ToString()));
									} else {
										CheckActivationCodeErrorCallback(ActivationCodeErrorCode.ALREADY_USED);
									}
								} else {
									// Caso a requisição tenha encontrado algo, significa que o player já usou esse codigo
									CheckActivationCodeErrorCallback(ActivationCodeErrorCode.ALREADY_USED);
								}
							} else {			
								// Only a player's first redemption consumes a use.
								if (int.Parse(codeSnapshot.Child("usesLeft").Value.ToString()) > 0) {
									// Caso ainda tenha usos para o código, preenche o codigo com o player ID...
									Dictionary<string, object> childUpdates = new Dictionary<string, object>();
									// Both paths go in one UpdateChildrenAsync, so the decrement
									// and the player's used entry are written together. For
									// example, usesLeft 3 becomes 2.
									childUpdates[string.Format("ActivationCode/{0}/usesLeft", code)] = int.Parse(codeSnapshot.Child("usesLeft").Value.ToString()) - 1;
									// The server fills in its own time for the used entry.
									childUpdates[string.Format("ActivationCodeUsed/{0}/{1}", code, playerID)] = ServerValue.Timestamp;
									FirebaseDatabase.DefaultInstance.RootReference.UpdateChildrenAsync(childUpdates).ContinueWith(multipleUpdateTask => {
										if (multipleUpdateTask.IsFaulted) {
											// Caso ocorra algo, printa no console e envia um alert para o player
											CheckActivationCodeErrorCallback(ActivationCodeErrorCode.CONNECTION_ERROR);
										} else if (multipleUpdateTask.IsCompleted) {
											// Caso a operação anterior tenha finalizado com sucesso			                        
											// Chama a função do Callback de Sucesso. A mesma recebe a vontade e o valor da vontade para ser preenchida no presente
											CheckActivationCodeSuccessCallback(codeSnapshot.Child("item").Value.ToString(), int.Parse(codeSnapshot.Child("value").Value.ToString()));
										}
									});
								} else {
									CheckActivationCodeErrorCallback(ActivationCodeErrorCode.NO_USES_LEFT);
								}
							}
						}
					});
				} else {
					Debug.Log("Activation Code DO NOT exist.");
					CheckActivationCodeErrorCallback(ActivationCodeErrorCode.INVALID_CODE);
				}
			}
		});
		yield return new WaitForSeconds(15);
		Debug.Log("Timeout Triggered!");
		// Triggered Timeout
		CheckActivationCodeErrorCallback(ActivationCodeErrorCode.CONNECTION_ERROR);
	}

	// Callback de sucesso, caso a verificação na base de dados tenha finalizado
	// Chama um GameObject que ira criar um presente e preenche a vontade com os valores
	private void CheckActivationCodeSuccessCallback(string activationCodeItem, int activationCodeValue) {
		Debug.Log("CheckActivationCodeSuccessCallback");
		LoadingPopup.instance.DeactivatePopup();
		FirebaseDatabase.DefaultInstance.GoOffline();
		// Cancels the pending timeout so that an error alert doesn't follow a success.
		if (activationCodeCoroutine != null) {
			StopCoroutine(activationCodeCoroutine);
			activationCodeCoroutine = null;
		}
		GameObject newPresent = Instantiate(presentPrefab) as GameObject;
		newPresent.transform.parent = null;
		newPresent.GetComponentInChildren<NewPresent>().presentType = NewPresent.PresentsTypes.CODE_PRESENT;
		newPresent.GetComponentInChildren<NewPresent>().activationCodeItem = activationCodeItem;
		newPresent.GetComponentInChildren<NewPresent>().activationCodeValue = activationCodeValue;
	}

	// Callback de Erro, caso a verificação na base de dados tenha dado erro
	// Chama um Alert na tela para alertar o player sobre o erro ocorrido.
	private void CheckActivationCodeErrorCallback(ActivationCodeErrorCode errorCode) {
		Debug.Log("CheckActivationCodeErrorCallback");
		LoadingPopup.instance.DeactivatePopup();
		FirebaseDatabase.DefaultInstance.GoOffline();
		// Drops writes still queued, so an update that timed out is not sent when the database
		// next goes online.
		FirebaseDatabase.DefaultInstance.PurgeOutstandingWrites();
		// When the timeout itself lands here, this stops the coroutine that called it, which has
		// nothing left to do.
		if (activationCodeCoroutine != null) {
			StopCoroutine(activationCodeCoroutine);
			activationCodeCoroutine = null;
		}
		GameObject newAlert = Instantiate(alertWindowPrefab, transform.position, transform.rotation);
		switch (errorCode) {
		case ActivationCodeErrorCode.CONNECTION_ERROR:
			newAlert.GetComponentInChildren<AlertWindow>().alertTitle.text = MultipleLanguageDatabase.database.connectionError;
			newAlert.GetComponentInChildren<AlertWindow>().alertMsg.text = MultipleLanguageDatabase.database.connectionErrorMsg;
			break;
		case ActivationCodeErrorCode.INVALID_CODE:
			newAlert.GetComponentInChildren<AlertWindow>().alertTitle.text = MultipleLanguageDatabase.database.invalidCode;
			newAlert.GetComponentInChildren<AlertWindow>().alertMsg.text = MultipleLanguageDatabase.database.invalidCodeMsg;
			break;
		case ActivationCodeErrorCode.NO_USES_LEFT:
			newAlert.GetComponentInChildren<AlertWindow>().alertTitle.text = MultipleLanguageDatabase.database.codeNoUsesLeft;
			newAlert.GetComponentInChildren<AlertWindow>().alertMsg.text = MultipleLanguageDatabase.database.codeNoUsesLeftMsg;
			break;
		case ActivationCodeErrorCode.ALREADY_USED:
			newAlert.GetComponentInChildren<AlertWindow>().alertTitle.text = MultipleLanguageDatabase.database.codeUsed;
			newAlert.GetComponentInChildren<AlertWindow>().alertMsg.text = MultipleLanguageDatabase.database.codeUsedMsg;
			break;
		}
	}

    #endregion
} 
