/*
 * Fills two on-screen hint texts with touch-control instructions in the device's system language,
 * falling back to English. It hides its own object once any part of the object whose root is named
 * "carOrigin" leaves its trigger. The hint therefore stays up only until the car drives through
 * the trigger volume.
 */
using UnityEngine;
using System;

[Serializable]
public class helper : MonoBehaviour
{
	private GUITexture help_gui;
	private GUIText left_text;
	private GUIText right_text;
	/// <summary>
	/// The children "left", "right" and "help_gui" must exist under this object. transform.Find
	/// returns null for a missing child, and the GetComponent call on it then throws.
	/// </summary>
	public virtual void Awake(){
		left_text = transform.Find("left").GetComponent<GUIText>();
		right_text = transform.Find("right").GetComponent<GUIText>();
		help_gui = transform.Find("help_gui").GetComponent<GUITexture>();
		// The English texts are set first and act as the default. They stay for any system
		// language that none of the checks below matches.
		left_text.text = "Tap the right side of " + Environment.NewLine + " the screen for acceleration.";
		right_text.text = "Tap the left part " + Environment.NewLine + " of the screen for " + Environment.NewLine + " slowing down and reversing.";
		// Each check stands alone, but Application.systemLanguage holds one value, so at most one
		// block replaces the English texts.
		if(Application.systemLanguage == SystemLanguage.Russian) {
	            left_text.text = "Нажмите на правую " + Environment.NewLine + " половину экрана " + Environment.NewLine + " для ускарения.";
	            right_text.text = "Нажмите на левую часть " + Environment.NewLine + " экрана для торможения " + Environment.NewLine + " и движения назад.";
	}
		if(Application.systemLanguage == SystemLanguage.French) {
	            left_text.text = "Appuyez sur la moitié " + Environment.NewLine + "droite de l'écran pour accélérer.";
	            right_text.text = "Appuyez sur la moitié " + Environment.NewLine + "gauche de l'écran pour" + Environment.NewLine + " freiner et reculer.";
	}
		if(Application.systemLanguage == SystemLanguage.German) {
	            left_text.text = "Klicken Sie zur " + Environment.NewLine + "Beschleunigung auf die rechte" + Environment.NewLine + " Hälfte des Bildschirms.";
	            right_text.text = "Klicken Sie, um zu bremsen " + Environment.NewLine + "und rückwärts zu fahren, " + Environment.NewLine + "auf die linke " + Environment.NewLine + " Hälfte des Bildschirms.";
	}
		if(Application.systemLanguage == SystemLanguage.Chinese) {
	            left_text.text = "为了加速按屏幕的友一半";
	            right_text.text = "为了刹车和往回走" + Environment.NewLine + "加速按屏幕的左一半";
	}
		if(Application.systemLanguage == SystemLanguage.Italian) {
	            left_text.text = "Per accelerare cliccate sulla " + Environment.NewLine + " parte destro dello schermo.";
	            right_text.text = "Per frenare e tornare indietro " + Environment.NewLine + " cliccate sulla parte " + Environment.NewLine + "sinistra  dello schermo.";
	}
		if(Application.systemLanguage == SystemLanguage.Spanish) {
	            left_text.text = "Pulsa sobre la parte " + Environment.NewLine + "derecha  de la pantalla " + Environment.NewLine + " para acelerar.";
	            right_text.text = "Pulsa sobre la parte " + Environment.NewLine + " izquierda de la pantalla para " + Environment.NewLine + " frenar y marcha atrás.";
	}
		if(Application.systemLanguage == SystemLanguage.Portuguese) {
	            left_text.text = "Toque no lado direito " + Environment.NewLine + " da tela para acelerar.";
	            right_text.text = "Toque no lado esquerdo " + Environment.NewLine + " da tela para desacelerar " + Environment.NewLine + " e dar a marcha ré.";
	}
	}
	/// <summary>
	/// The name is compared on the collider's root object. A collider anywhere in the car's
	/// hierarchy therefore counts, while other objects leaving the trigger leave the hint showing.
	/// </summary>
	public virtual void OnTriggerExit(Collider other){
		if(other.transform.root.gameObject.name == "carOrigin") {
		        gameObject.SetActive(false);
		}
	}
}
