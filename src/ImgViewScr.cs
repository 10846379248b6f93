using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// Shows one image at a time on a chosen UI place and removes it when its timer ends or
/// DestroyImage is called.
/// </summary>
public class ImgViewScr : MonoBehaviour {
	//синглтон ImgViewScr
	public static ImgViewScr I = null;

	public event UnityAction OnBeginImageShow; //вызывается при старте показа
	public event UnityAction OnImageWasShown; //вызывается в конце показа
	
	public RectTransform[] Places; //ссылки на места отображения картинки получаются в инспекторе

	RectTransform image;
	
	//счетчик оставшегося времени на отображение
	float tmpTimer = 0.0f; 

	//показывается ли сейчас картинка
	bool isElem = false; 
		
	//инициализация синглетона
	void Awake (){
		I = this;		
		// Disabled until a timed image needs Update to count down.
		enabled = false;
	}
	
	//по истечении времени картинка уничтожается
	void Update (){
		if (isElem){
			if (tmpTimer > 0){
				// Counts down with TmngrScr.TimeDeltaTime rather than Time.deltaTime.
				tmpTimer -= TmngrScr.TimeDeltaTime;
			}else{
				// Destruction happens on the first frame after the timer reaches zero or below.
				DestroyImage();
			}
		}else{
			enabled = false;
		}
	}

	//отображение картинки nameImage в месте place на время time
	//time < 0 - отображение до вызова DestroyImage
	public void ShowImage (string nameImage, float time, ImageViewerPlace place = ImageViewerPlace.BeforeGamePanel){
		// An image that is already showing is kept; the new one is not shown.
		if (isElem){
			return;
		}
		// A negative time keeps Update off, so the image stays until DestroyImage is called.
		if (time < 0){
			enabled = false;
		}else{
			enabled = true;
			tmpTimer = time;
		}
		Vector2 pos = Vector2.zero;
		CreateImage(nameImage, ref pos, place);
		if (OnBeginImageShow != null){
			OnBeginImageShow();
		}
		
	}

	//отображение картинки nameImage в месте place с определенными координатами pos
	//time < 0 - отображение до вызова DestroyImage
	public void ShowImage (string nameImage, Vector2 pos, float time, ImageViewerPlace place = ImageViewerPlace.BeforeGamePanel){
		if (isElem){
			return;
		}
		if (time < 0){
			enabled = false;
		}else{
			enabled = true;
			tmpTimer = time;
		}
		CreateImage(nameImage, ref pos, place);
		if (OnBeginImageShow != null){
			OnBeginImageShow();
		}
		
	}

	//отображение картинки nameImage в месте place с определенными координатами pos и определенным масштабом
	//time < 0 - отображение до вызова DestroyImage
	public void ShowImage (string nameImage, Vector2 pos, float time, Vector3 localScale, ImageViewerPlace place = ImageViewerPlace.BeforeGamePanel){
		if (isElem){
			return;
		}
		if (time < 0){
			enabled = false;
		}else{
			enabled = true;
			tmpTimer = time;
		}
		CreateImage(nameImage, ref pos, ref localScale, place);
		if (OnBeginImageShow != null){
			OnBeginImageShow();
		}
		
	}

	//отображение картинки img в месте place с определенными координатами pos и определенным масштабом
	//time < 0 - отображение до вызова DestroyImage
	public void ShowImage (RectTransform img, Vector2 pos, float time, Vector3 localScale, ImageViewerPlace place = ImageViewerPlace.BeforeGamePanel){
		if (img == null || isElem){
			return;
		}
		if (time < 0){
			enabled = false;
		}else{
			enabled = true;
			tmpTimer = time;
		}
		CreateImage(img, ref pos, ref localScale, place);
		if (OnBeginImageShow != null){
			OnBeginImageShow();
		}
		
	}

	//уничтожение картинки
	public void DestroyImage (){
		// The flag is cleared before the event fires, so handlers see IsShowing as false.
		if (isElem){
			enabled = false;
			isElem = false;
			if (OnImageWasShown != null){
				OnImageWasShown();
			}
			Destroy(image.gameObject);
		}
	}

	public void SetImagePosition (Vector2 pos){
		if (isElem){
			image.localPosition = new Vector3(pos.x, pos.y, 0);
		}
	}

	//избражена ли сейчас картинка
	public bool IsShowing{
		get{
			return isElem;
		}
	}

	public GameObject GetImage{
		get{
			if (isElem){
				return image.gameObject;
			}else{
				return null;
			}
		}
	}

	//создание картинки nameImage в месте place, координаты по умолчанию
	void CreateImage (string nameImage, ref Vector2 pos, ImageViewerPlace place){
		Vector3 localScale = Vector3.one;
		CreateImage(nameImage, ref pos, ref localScale, place);
	}

	//создание картинки nameImage в месте place с определенными координатами
	void CreateImage (string nameImage, ref Vector2 pos, ref Vector3 localScale, ImageViewerPlace place){
		// The prefab is looked up by name in PrefabsData; if the instance has no RectTransform it
		// is destroyed and nothing is shown.
		GameObject img = Instantiate(PrefabsData.Get(nameImage));
		image = img.GetComponent<RectTransform>();
		if (image != null){
			CreateImage(image, ref pos, ref localScale, place);
		}else{
			if (img != null){
				Destroy(img);
			}
			enabled = false;
		}
	}

	void CreateImage (RectTransform img, ref Vector2 pos, ref Vector3 localScale, ImageViewerPlace place){
		// The ImageViewerPlace value is used as an index into Places, so the array order must
		// follow the enum.
		img.SetParent(Places[(int)place]);
		img.localScale = localScale;
		img.localPosition = new Vector3(pos.x, pos.y, 0);	
		image = img;
		isElem = true;
	}

}
