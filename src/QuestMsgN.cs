/*
 * Looks up scripted mission conversations by zero-based mission and dialog index and plays them.
 * GetDialog returns the subtitle lines with their time values, and GetDialogAudio returns the
 * voice clips; each reads StaticData.RUL at call time to choose Russian or English. PlayDialog
 * fetches both tables for the same pair, hands the clips to PlayDialogAudio and passes the text
 * and times to DialogViewer.I.ManualShow. PlayDialogAudio registers one TimCtrlN timer per clip at
 * a running offset, so the clips play in order at the player's position, and it can add one more
 * timer for a callback at the final offset. A pair with no case yields null, and then nothing is
 * shown or played.
 */
using System;
using UnityEngine;

/// <summary>
/// Every member that PlayDialog reaches is static, so callers use the type directly without an
/// instance. The path pieces, the language switch and DinM are shared by all callers.
/// </summary>
public class QuestMsgN : MonoBehaviour {

	public int M;
	public int D;
	public int S;

	/// <summary>
	/// AudPath joins these pieces in a fixed order: root, then language folder, then the mission,
	/// dialog and line markers, each marker followed by a one-based number.
	/// </summary>
	static string pthSRoot = "Missions/MissionSounds";
	static string pthSEn = "/ENG";
	static string pthSRu = "/RUS";
	static string pthSMis = "_M";
	static string pthSDia = "_D";
	static string pthSSub = "_S";

	/// <summary>
	/// This is evaluated on every access, so a change to StaticData.RUL takes effect the next time
	/// a path is built. True selects the Russian folder piece and false selects the English one.
	/// </summary>
	static string langSuf{get{return StaticData.RUL?pthSRu:pthSEn;}}

	/// <summary>
	/// Takes zero-based mission, dialog and line indices and adds one to each before appending it.
	/// Example with StaticData.RUL false and (0, 2, 0): root + "/ENG" + "_M" + 1 + "_D" + 3 + "_S"
	/// + 1 gives "Missions/MissionSounds/ENG_M1_D3_S1". Input is not range-checked, so an index of
	/// -1 would put a 0 into the name.
	/// </summary>
	static string AudPath(int m,int d,int s){
		return pthSRoot+langSuf+pthSMis+(m+1)+pthSDia+(d+1)+pthSSub+(s+1);
	}

	/// <summary>
	/// Holds one count per mission, in mission order: how many dialog indices the two tables below
	/// answer for that mission. Valid dialog values for mission m therefore run from 0 to DinM[m] -
	/// 1. Missions 0 and 1 have cases 0 to 10 (11 each), and mission 2 has cases 0 to 21 (22). A
	/// dialog case added below leaves this array out of step until its entry is raised.
	/// </summary>
	public static int[] DinM = { 11,11,22 };

/// <summary>
/// Builds a new array of subtitle records on every call, each pairing a line of text with a time
/// value, so a caller that edits the result cannot change later results. StaticData.RUL picks the
/// Russian or the English branch, and both branches answer the same mission and dialog numbers. A
/// pair outside those cases, including negative values or a mission above 2, leaves its switch
/// through a break and reaches the final return null.
/// </summary>
public static DialogViewer.RecordDialog[] GetDialog(int mission, int dialog) {
	// The language flag is read once per call, so every line in one returned array is in the same
	// language.
	if(StaticData.RUL){
		// Missions 0, 1 and 2 each hold a nested switch on the dialog index. The records inside
		// each array are in the order they are meant to be shown.
		switch (mission) {
		case 0:
			switch (dialog) {
			case 0:
					// A single-line dialog still returns a one-element array, so callers can loop
					// over any non-null result without a special case.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Какого черта?! Кто поднял тревогу?!", 2.4f),
					};
			case 1:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Джейк: А я тебе говорил, что эти глушилки паленые, да и тип этот мутный!", 3.5f),
					};
			case 2:
					// This dialog has two lines; their times, 2.9 and 3.3, add up to 6.2. The
					// matching audio entry has a single clip, so line count and clip count differ
					// here.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Давай сваливать! Больше мы собрать не успеем!", 2.9f),
						new DialogViewer.RecordDialog("Зэд: Внизу на парковке стоит машина, на ней мы сможем выбраться!", 3.3f),
					};
			case 3:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Беги за мной!", 1.0f),
					};
			case 4:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Осторожно! Они за углом!", 1.8f),
					};
			case 5:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Копы! Пригнись!", 1.5f),
					};
			case 6:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: эээээээээ зараза! Прорывайся к пикапу, я догоню", 4.022f),
					};
			case 7:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Я поведу, запрыгивай в кузов, будешь нас прикрывать", 3.4f),
					};
			case 8:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Стреляй, стреляй по ним!", 1.611f),
					};
			case 9:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Джейк: Получай, сволочь!", 1.8f),
						new DialogViewer.RecordDialog("Джейк: ЮХУУУ! Как круто они разлетаются! Всегда мечтал взорвать тачку!", 5.804f),
					};
			case 10:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Я пойду подлечусь, а ты пока отвези эту машину в порт, о ней там позаботятся", 4.5f),
					};
			}
			// Reached only when the dialog index matches no case. The break leaves the mission
			// switch, and the method then returns null.
			break;
		case 1:
			switch (dialog) {
			case 0:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Есть разговор, срочно приезжай ко мне!", 2.736f),
						new DialogViewer.RecordDialog("Джейк: Хорошо! Выезжаю!", 1.456f),
					};
			case 1:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Я выяснил, где тот тип, поехали сначала за стволами, а потом к нему.", 3.774f),
					};
			case 2:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Джейк: Эй, Томми! Дружище, есть разговор!", 3.98f),
						new DialogViewer.RecordDialog("Томми: Нет, нет нет, это не я! Я не виноват!", 3.506f),
					};
			case 3:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Запрыгивай в машину, его нельзя упустить!", 2.403f),
					};
			case 4:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Гони, гони,гони! Щас уйдет, поднажми!", 2.503f),
					};
			case 5:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Томми: Щас мы поговорим засранцы!", 2.082f),
					};
			case 6:
					// The five times in this entry add up to 23.302 (5.551 + 1.825 + 7.301 + 3.641
					// + 4.984). The first and fifth values also appear as explicit floats on the
					// first and fifth clips of the matching Russian audio entry.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Томми: Нет, нет, пожалуйста, не убивайте, это не я! Вас заказали!", 5.551f),
						new DialogViewer.RecordDialog("Джейк: ЧЁ?! КТО?!", 1.825f),
						new DialogViewer.RecordDialog("Томми: Нет! Нет! Не могу! Вы его не знаете! Он… он нет, не скажу! Он грохнет меня!", 7.301f),
						new DialogViewer.RecordDialog("Зэд: Считаю до трех и выношу тебе мозги! РАЗ…", 3.641f),
						new DialogViewer.RecordDialog("Томми: Ладно…лллладно! Это Мистер Мартинас! Он владеет частью этого города!", 4.984f),
					};
			case 7:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: ДВА, ТРИ", 1.850f),
					};
			case 8:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Джейк: Какого черта?!", 2.107f),
						new DialogViewer.RecordDialog("Зэд: Я же сказал, что досчитаю до трех…", 1.952f),
					};
			case 9:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Эй, а я про него что-то слышал! У него свой завод и магазин техники.", 4.866f),
						new DialogViewer.RecordDialog("Зэд: Он действительно владеет частью города!", 2.6f),
					};
			case 10:
					// Unlike its neighbours, this text starts with no speaker prefix.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Можешь забрать его тачку. Она ему точно уже не понадобится.", 3.784f),
					};
			}
			break;
		case 2:
			switch (dialog) {
			case 0:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Чувак, ты же хочешь отомстить этому Мистеру Мартинасу? Прыгай в тачку и езжай ко мне", 5.828f),
					};
			case 1:
					// This is the longest dialog: thirteen lines whose times add up to 45.704. The
					// matching audio entry has only seven clips. The third line, at index 2, is
					// the only one here without a speaker prefix.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Поехали в магазин одежды", 1.548f),
						new DialogViewer.RecordDialog("Джейк: Че, решил себе платье прикупить?", 2.248f),
						new DialogViewer.RecordDialog("*Ржач*", 1.3f),
						new DialogViewer.RecordDialog("Зэд: Короче, теперь серьезно. Этот Мартинас мужик крутой,", 3.715f),
						new DialogViewer.RecordDialog("Зэд: и этому делу надо подходить с умом, а не как с этими глушилками в банке.", 3.8f),
						new DialogViewer.RecordDialog("Зэд: Едем мы не за платьями, а за масками, чтобы рожи прикрыть.", 3.3f),
						new DialogViewer.RecordDialog("Зэд: Чувак с района, который на него работает и тоже недолюбливает, слил мне информацию, что Мартинас", 5.5f),
						new DialogViewer.RecordDialog("Зэд: отправляет свои деньги в инкассаторских машинах сегодня в банк. Их-то мы и заберем.", 5.5f),
						new DialogViewer.RecordDialog("Джейк: Эмммм… Ты хочешь сказать, что они так просто возьмут и отдадут нам деньги?", 4.36f),
						new DialogViewer.RecordDialog("Джейк: И вообще, сколько машин, сколько бабла?", 3.0f),
						new DialogViewer.RecordDialog("Зэд: Бабла дофига, но придется поделиться с тем, кто нам слил инфу", 3.8f),
						new DialogViewer.RecordDialog("Зэд: и с тем, кто их задержит на светофоре и последний попросил за это немало!", 4.1f),
						new DialogViewer.RecordDialog("Зэд: Наша цель не бабло, а месть… ну и бабло!", 3.533f),
					};
			case 2:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Лучше-то ничего не нашел?!", 1.751f),
						new DialogViewer.RecordDialog("Джейк: Да нормальные маски", 1.125f),
						new DialogViewer.RecordDialog("Зэд: А давай поменяемся?", 1.557f),
						new DialogViewer.RecordDialog("Джейк: Погнали уже!", 0.888f),
					};
			case 3:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Надо перекрыть дорогу, чтобы они не смогли проехать.", 2.19f),
						new DialogViewer.RecordDialog("Зэд: Рады они нам точно не будут, так что, когда начнут стрелять, не мешкай!", 3.5f),
					};
			case 4:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Вали их! Еще один за грузовиком! Перезарядка!", 3.5f),
					};
			case 5:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Запрыгивай в грузовик, встретимся в порту!", 2.866f),
					};
			case 6:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Загоняй в соседний!", 1.847f),
					};
			case 7:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Теперь их надо погрузить на баржу! Залезай в кран!", 3.296f),
					};
			case 8:
					// The Russian branch gives two lines for this pair while the English branch
					// gives one, so line counts can differ by language for the same indices.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Круто! Мы разорили одну из его территорий, но главное, нельзя останавливаться!", 5.370f),
						new DialogViewer.RecordDialog("Зэд: Надо довести это дело до конца!", 2.0f),
					};
			case 9:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Чувак! Езжай в оружейный магазин за дробовиком и быстро дуй ко мне!", 4.574f),
						new DialogViewer.RecordDialog("Зэд: Сейчас идеальное время, чтобы нанести Мартинасу еще один удар!", 3.9f),
					};
			case 10:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Вот его магазин! Давай там все разнесем! Этот чувак будет вне себя когда узнает об этом!", 5.918f),
						new DialogViewer.RecordDialog("Зэд: Вперед! Разнесём тут все! ", 2.07f),
					};
			case 11:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Джейк: О ДА! *Злобный смех* Как круто оно разлетается!", 3.488f),
					};
			case 12:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Отлично! Сваливаем, а то щас копы набегут!", 2.989f),
					};
			case 13:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Коп: Ни с места! Бросьте оружие и поднимите руки!", 3.852f),
						new DialogViewer.RecordDialog("Зэд: Валим Валим Валим!!!! В машину, иначе нас тут грохнут!", 3.577f),
					};
			case 14:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Скорее, валим отсюда! Я знаю одно место, гони в мастерскую!", 3.914f),
					};
			case 15:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Джейк: Воу! Это было круто", 1.984f),
						new DialogViewer.RecordDialog("Зэд: Я уже палец натёр об курок", 2.229f),
						new DialogViewer.RecordDialog("Зэд: Отвези меня домой. Мне нужно подготовиться к последней части нашего плана, чтобы добить Мартинаса.", 5.481f),
					};
			case 16:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Алё! Ты готов поджарить Мартинаса?", 2.406f),
						new DialogViewer.RecordDialog("Зэд: Тогда гони в оружейный магазин за винтовкой, а потом ко мне.", 4.0f),
					};
			case 17:
					// Six lines in Russian against five for the same pair in English, and three
					// clips in either language's audio table.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Я придумал как пробраться на территорию завода Мартинаса.", 3.028f),
						new DialogViewer.RecordDialog("Зэд: Перехватываем один из грузовиков его фирмы, переодеваемся в форму", 3.5f),
						new DialogViewer.RecordDialog("Зэд: его работников, а им вежливо предлагаем прокатиться связанными в кузове", 4.9f),
						new DialogViewer.RecordDialog("Джейк: Ты бомбу достал?", 1.517f),
						new DialogViewer.RecordDialog("Зэд: Да, правда она рванёт по таймеру", 2.164f),
						new DialogViewer.RecordDialog("Зэд: и у нас будет мало времени на то, чтобы убраться оттуда", 3.0f),
					};
			case 18:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Забирайся на крышу того здания и прикрой меня!", 3.152f),
					};
			case 19:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Джейк, ты меня видишь?", 1.566f),
					};
			case 20:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Джейк: Да, вижу", 0.933f),
						new DialogViewer.RecordDialog("Зэд: Смотри, там пара охранников мешают мне пройти. Сними их!", 4.138f),
					};
			case 21:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Зэд: Чёрт! Джейк, сними скорее охрану! Тут через пару минут всё рванёт!", 4.289f),
					};
			}
			break;
		}
	}else{
		// Reached whenever StaticData.RUL is false, so English is the result for any value other
		// than true.
		switch (mission) {
		case 0:
			switch (dialog) {
			case 0:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: What the hell! Who did raise alarm?", 2.427f),
					};
			case 1:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Jack: I know that the silencers are faked and this guy is sneaky!", 3.95f),
					};
			case 2:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Let's get out of here! We have no time.", 2.6f),
						new DialogViewer.RecordDialog("Zed: There is a car on the parking lot. We can drop out on it.", 2.8f),
					};
			case 3:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Follow me!", 0.8f),
					};
			case 4:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Be careful! They are round the corner.", 2.071f),
					};
			case 5:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Cops! Lie down!", 1.499f),
					};
			case 6:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Oh, damn it! Break through to the pickup truck! I catch you up", 4.2f),
					};
			case 7:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: I'll drive and you get to the body and cover our backs", 3.9f),
					};
			case 8:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Shoot! Shoot them!", 1.295f),
					};
			case 9:
					// Two English lines here against one clip in the matching audio entry.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Jack: Take that, bastard! Yippee! They smashed so cool!", 4.374f),
						new DialogViewer.RecordDialog("Jack: I've always dreamed to blow up a car.", 1.5f),
					};
			case 10:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: I get some medical treatment while you bring a car to the port, they take care of it.", 5.767f),
					};
			}
			break;
		case 1:
			switch (dialog) {
			case 0:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: I have a bone to pick with you.", 1.601f),
						new DialogViewer.RecordDialog("Jack: Okay. On my way!", 2.071f),
					};
			case 1:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: I found that guy, let's take guns and go to him.", 3.246f),
					};
			case 2:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Jack: Hey, Tommy! Buddy, we have a bone to pick with you!", 3.901f),
						new DialogViewer.RecordDialog("Tommy: No, no, no. It's not me. I'm not a fault!", 2.791f),
					};
			case 3:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Hop on! We can't miss him.", 1.735f),
					};
			case 4:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Go on! Go on! Go on! He's going to cut ass! Drive!", 3.935f),
					};
			case 5:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Tommy: We're going to talk, piece of shit!", 2.544f),
					};
			case 6:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Tommy: No, no, please, don't kill me! It's not me! They put out a contract on you!", 5.662f),
						new DialogViewer.RecordDialog("Jack: WHAT? WHO?", 1.805f),
						new DialogViewer.RecordDialog("Tommy: No! No! I can't! You don't know him! He's... He's... No. I don't say it. He hits me!", 6.665f),
						new DialogViewer.RecordDialog("Zed: You've got until three and I cap you! One...", 4.115f),
						new DialogViewer.RecordDialog("Tommy: Okay. Okay... It's Mr. Martinas. He controls the part of the city", 5.767f),
					};
			case 7:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Two, three", 1.233f),
					};
			case 8:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Jack: What the hell?", 2.235f),
						new DialogViewer.RecordDialog("Zed: I said \"three\"...", 0.912f),
					};
			case 9:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Hey, I heard about him. He owns a factory and a hardware store.", 4.394f),
						new DialogViewer.RecordDialog("Zed: And he really controls the part of the city.", 2.5f),
					};
			case 10:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: You can take his wheels. He doesn't need it anymore.", 2.978f),
					};
			}
			break;
		case 2:
			switch (dialog) {
			case 0:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Dude, do you want to get Mr. Martinas? Get in your car and come here", 5.324f),
					};
			case 1:
					// The English version of the thirteen-line dialog; its times add up to 48.375,
					// against 45.704 for the Russian one.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Drive to the dress store.", 1.325f),
						new DialogViewer.RecordDialog("Jack: What, do you want to buy a dress?", 2.34f),
						new DialogViewer.RecordDialog("*LOL*", 1.3f),
						new DialogViewer.RecordDialog("Zed: Seriously, Martinas is a tough guy.", 2.523f),
						new DialogViewer.RecordDialog("Zed: We should expertly get down to business, not like with the silencers in the bank.", 4.0f),
						new DialogViewer.RecordDialog("Zed: We go not for dresses, but for masks, to cover the conks.", 4.4f),
						new DialogViewer.RecordDialog("Zed: Dude from the district who works with him and also doesn't like him got me the information", 5.4f),
						new DialogViewer.RecordDialog("Zed: that Martinas sends his money in collector's cars to the bank today. We will take them.", 6.0f),
						new DialogViewer.RecordDialog("Jack: Hum... You mean that they will just give us money?", 4.2f),
						new DialogViewer.RecordDialog("Jack: And in general, how many cars, how much cash?", 2.919f),
						new DialogViewer.RecordDialog("Zed: There's a lot of cash, but we'll have to share with one who gave us the info", 4.768f),
						new DialogViewer.RecordDialog("Zed: and those who detain cars at the traffic lights and they asked for a lot of money!", 5.0f),
						new DialogViewer.RecordDialog("Zed: Our goal is not cash, but revenge ... Well, cash!", 4.2f),
					};
			case 2:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Didn't find anything better?", 1.556f),
						new DialogViewer.RecordDialog("Jack: Normal masks", 0.99f),
						new DialogViewer.RecordDialog("Zed: Let's change?", 1.005f),
						new DialogViewer.RecordDialog("Jack: Go on!", 0.837f),
					};
			case 3:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: We need to block the road that they can't pass.", 3.058f),
						new DialogViewer.RecordDialog("Zed: They will not be happy to see us. When they start shooting, be ready!", 3.8f),
					};
			case 4:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Shoot-'em-up! One of them is behind the truck! Reload!", 2.72f),
					};
			case 5:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Hop on in the truck, we will meet in the port!", 2.346f),
					};
			case 6:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Drive it into the next one!", 1.762f),
					};
			case 7:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Now you should load it on the barge! Get in the crane!", 3.423f),
					};
			case 8:
					// One English line here where the Russian branch splits the same speech into
					// two.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Oh, cool! We ruined one of his territories, but we can't stop! We have to finish the business!", 5.688f),
					};
			case 9:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Dude! Go to the arms store for a shotgun and return fast!", 3.673f),
						new DialogViewer.RecordDialog("Zed: Now is the perfect time to hit Martinas again!", 3.0f),
					};
			case 10:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: His shop. Let's destroy it! This guy will be really mad when he know about it!", 4.729f),
						new DialogViewer.RecordDialog("Zed: Go ahead! We'll destroy everything here! ", 2.621f),
					};
			case 11:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Jack: Yes!!!! *Evil laugh* It spreads really cool!", 4.959f),
					};
			case 12:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Oh, great! Get out of here, cops will be here soon!", 3.38f),
					};
			case 13:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Cop: Drop your guns and hands up!", 3.197f),
						new DialogViewer.RecordDialog("Zed: Go! Go! Go! Get into or they'll kill us!", 3.095f),
					};
			case 14:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Quickly! I know a place, drive to the service station!", 2.925f),
					};
			case 15:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Jack: It was so cool!", 3.166f),
						new DialogViewer.RecordDialog("Zed: I've rubbed my finger on the trigger", 2.906f),
						new DialogViewer.RecordDialog("Zed: Take me home, I need to prepare for the last part of our plan to finish with him.", 5.02f),
					};
			case 16:
					// One English line against two Russian lines for the same pair.
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Hey, are you ready to fry Martinas? Drive to the arms store for a gun, and then come to me.", 6.18f),
					};
			case 17:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: I found how to get to the factory!", 2.0f),
						new DialogViewer.RecordDialog("Zed: We'll steal one of his trucks, get the uniform of his employees", 4.0f),
						new DialogViewer.RecordDialog("Zed: and invite them to ride bound in the track", 3.818f),
						new DialogViewer.RecordDialog("Jack: Did you get a bomb?", 1.507f),
						new DialogViewer.RecordDialog("Zed: Yes, but it will blow up after a few minutes and we will have no time to get out of there.", 5.603f),
					};
			case 18:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Get on the roof of that building and cover me!", 2.476f),
					};
			case 19:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Jake, do you see me?", 1.465f),
					};
			case 20:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Jack: Yes, I do", 1.104f),
						new DialogViewer.RecordDialog("Zed: Look, the guard block my way, take them off!", 3.233f),
					};
			case 21:
					return new DialogViewer.RecordDialog[]{new DialogViewer.RecordDialog("Zed: Shhhit! Jake, shoot the guards! The bomb will blow up soon.", 4.695f),
					};
			}
			break;
		}
	}
	// Reached for any mission outside 0 to 2 and, through the inner breaks, for any dialog without
	// a case. PlayDialog treats this null as nothing to play.
	return null;
}


	/// <summary>
	/// Returns the voice clips for the same zero-based pair as GetDialog, again choosing the
	/// language folder from StaticData.RUL and allocating a new array per call. Every path is
	/// written out in full instead of being built with AudPath, so renaming a folder means editing
	/// each literal. The clip count need not equal the subtitle line count for the pair. Unknown
	/// pairs return null, which PlayDialogAudio treats as empty.
	/// </summary>
	public static RecordDialogAudio[] GetDialogAudio(int mission, int dialog){
		if(StaticData.RUL){
			switch (mission) {
			case 0:
				switch (dialog) {
				case 0:
					// Names in the paths are one-based, so mission 0, dialog case 0 uses the M_1
					// folder and the D1_S1 file.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D1_S1",false),
					};
				case 1:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D2_S1",false),
					};
				case 2:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D3_S1",false),
					};
				case 3:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D4_S1",false),
					};
				case 4:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D5_S1",false),
					};
				case 5:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D6_S1",false),
					};
				case 6:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D7_S1",false),
					};
				case 7:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D8_S1",false),
					};
				case 8:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D9_S1",false),
					};
				case 9:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D10_S1",false),
					};
				case 10:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_1/RUS_M1_D11_S1",false),
					};
				}
				break;
			case 1:
				switch (dialog) {
				case 0:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D1_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D1_S2",false),
					};
				case 1:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D2_S1",false),
					};
				case 2:
					// This entry, and the first and fifth entries of dialog 6, pass an extra float
					// to the constructor; all other entries use the path-and-flag form. For
					// comparison, 3.979 stands next to the 3.98 given for the first subtitle line
					// of this pair.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D3_S1",3.979f,false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D3_S2",false),
					};
				case 3:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D4_S1",false),
					};
				case 4:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D5_S1",false),
					};
				case 5:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D6_S1",false),
					};
				case 6:
					// Here 5.551 and 4.984 equal the first and fifth subtitle times of Russian
					// mission 1, dialog 6. The three clips between them use the constructor
					// without a float.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S1",5.551f,false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S3",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S4",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S5",4.984f,false),
					};
				case 7:
					// From dialog 7 on, file names stop following dialog plus one. Dialogs 7 and 8
					// continue the D7 file series with S6 to S8, and dialogs 9 and 10 use D8 and
					// D9.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S6",false),
					};
				case 8:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S7",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D7_S8",false),
					};
				case 9:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D8_S1",false),
					};
				case 10:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_2/RUS_M2_D9_S1",false),
					};
				}
				break;
			case 2:
				switch (dialog) {
				case 0:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D1_S1",false),
					};
				case 1:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D2_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D2_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D2_S3",true),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D2_S4",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D2_S5",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D2_S6",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D2_S7",false),
					};
				case 2:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D3_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D3_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D3_S3",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D3_S4",false),
					};
				case 3:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D4_S1",false),
					};
				case 4:
					// Three clips for a dialog whose subtitle array holds one line.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D5_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D5_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D5_S3",false),
					};
				case 5:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D6_S1",false),
					};
				case 6:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D7_S1",false),
					};
				case 7:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D8_S1",false),
					};
				case 8:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D9_S1",false),
					};
				case 9:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D10_S1",false),
					};
				case 10:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D11_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D11_S2",false),
					};
				case 11:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D12_S1",false),
					};
				case 12:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D13_S1",false),
					};
				case 13:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D14_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D14_S2",false),
					};
				case 14:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D15_S1",false),
					};
				case 15:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D16_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D16_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D16_S3",false),
					};
				case 16:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D17_S1",false),
					};
				case 17:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D18_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D18_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D18_S3",false),
					};
				case 18:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D19_S1",false),
					};
				case 19:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D20_S1",false),
					};
				case 20:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D21_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D21_S2",false),
					};
				case 21:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/RUS/M_3/RUS_M3_D22_S1",false),
					};
				}
				break;
			}
		}else{
			// The English table uses the same case numbering, the same one-based file names and
			// the same remapping of later mission 1 dialogs as the Russian table.
			switch (mission) {
			case 0:
				switch (dialog) {
				case 0:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D1_S1",false),
					};
				case 1:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D2_S1",false),
					};
				case 2:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D3_S1",false),
					};
				case 3:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D4_S1",false),
					};
				case 4:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D5_S1",false),
					};
				case 5:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D6_S1",false),
					};
				case 6:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D7_S1",false),
					};
				case 7:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D8_S1",false),
					};
				case 8:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D9_S1",false),
					};
				case 9:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D10_S1",false),
					};
				case 10:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_1/ENG_M1_D11_S1",false),
					};
				}break;
			case 1:
				switch (dialog) {
				case 0:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D1_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D1_S2",false),
					};
				case 1:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D2_S1",false),
					};
				case 2:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D3_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D3_S2",false),
					};
				case 3:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D4_S1",false),
					};
				case 4:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D5_S1",false),
					};
				case 5:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D6_S1",false),
					};
				case 6:
					// All English clips for this dialog use the constructor without a float,
					// unlike the Russian entries for the same pair.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S3",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S4",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S5",false),
					};
				case 7:
					// As in Russian, dialog 7 continues the D7 file series rather than using D8.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S6",false),
					};
				case 8:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S7",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D7_S8",false),
					};
				case 9:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D8_S1",false),
					};
				case 10:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_2/ENG_M2_D9_S1",false),
					};
				}break;
			case 2:
				switch (dialog) {
				case 0:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D1_S1",false),
					};
				case 1:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D2_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D2_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D2_S3",true),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D2_S4",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D2_S5",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D2_S6",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D2_S7",false),
					};
				case 2:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D3_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D3_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D3_S3",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D3_S4",false),
					};
				case 3:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D4_S1",false),
					};
				case 4:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D5_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D5_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D5_S3",false),
					};
				case 5:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D6_S1",false),
					};
				case 6:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D7_S1",false),
					};
				case 7:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D8_S1",false),
					};
				case 8:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D9_S1",false),
					};
				case 9:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D10_S1",false),
					};
				case 10:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D11_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D11_S2",false),
					};
				case 11:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D12_S1",false),
					};
				case 12:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D13_S1",false),
					};
				case 13:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D14_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D14_S2",false),
					};
				case 14:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D15_S1",false),
					};
				case 15:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D16_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D16_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D16_S3",false),
					};
				case 16:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D17_S1",false),
					};
				case 17:
					// Three clips against five English subtitle lines for this pair.
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D18_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D18_S2",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D18_S3",false),
					};
				case 18:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D19_S1",false),
					};
				case 19:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D20_S1",false),
					};
				case 20:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D21_S1",false),
						new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D21_S2",false),
					};
				case 21:
					return new RecordDialogAudio[]{new RecordDialogAudio("Missions/MissionSounds/ENG/M_3/ENG_M3_D22_S1",false),
					};

				}
				break;
			}
		}
		// Reached for missions outside 0 to 2 and for dialog indices with no case.
		return null;
	}


	/// <summary>
	/// Registers every clip in aus with TimCtrlN instead of playing it at once, then optionally
	/// registers callback. Each clip gets the running total t, which grows by the clip's time
	/// unless its isNotPausing is set; callback gets the final total. Example: clips with times
	/// 2.0, 1.5 and 3.0 and no isNotPausing get offsets 0, 2.0 and 3.5, and the callback gets 6.5.
	/// If the second clip had isNotPausing set, the third would share its 2.0 and the callback
	/// would get 5.0.
	/// </summary>
	public static void PlayDialogAudio(RecordDialogAudio[] aus, Action callback = null, bool isMacro = false){
		// Null and empty arrays return before any timer exists, so a callback passed with them
		// never runs.
		if (aus == null || aus.Length == 0) { 
			Debug.Log("Empty Dialog");
			return;
		}
		// Offset for the next clip, built up from the same time values that the loop adds.
		float t = 0;
		// Clips are registered in array order, which is also the order their offsets grow.
		for (int i = 0; i < aus.Length; i++) {
			RecordDialogAudio au = aus[i];
			// Copied into a variable declared inside the loop so that each lambda captures its own
			// clip. If the lambdas read aus[i] instead, they would all share the one loop index,
			// which has reached aus.Length by the time the timers fire.
			AudioClip tempau = au.audio;
			// The player's position is read inside the lambda, so the clip plays where the player
			// stands when the timer fires, not where they stood when it was registered. isMacro
			// selects 4 instead of 0 as the last PlaySoundAtPosition argument and is also passed
			// to AddTimer.
			TimCtrlN.Instance.AddTimer(t,()=>{
				AudioController.PlaySoundAtPosition(tempau,PlScrN.CurrentObjectPlayerControl.position,isMacro?4:0);
			},isMacro);
			// A clip marked isNotPausing does not advance t, so the next clip, or the callback, is
			// registered with the same offset as this one.
			if(!au.isNotPausing){
				t += au.time;
			}
		}
		// Registered after the loop with the full total and, unlike the clip timers, without the
		// isMacro argument.
		if (callback != null) {
			TimCtrlN.Instance.AddTimer (t,callback);
		}
	}

	/// <summary>
	/// Plays a clip immediately at the player's current position with 0 as the last argument, with
	/// no timer involved.
	/// </summary>
	static void ShamePlayAudioPlz(AudioClip au){
		AudioController.PlaySoundAtPosition(au,PlScrN.CurrentObjectPlayerControl.position,0);
	}

	/// <summary>
	/// Plays a whole conversation. It looks up the subtitles and clips for the same zero-based
	/// mission and dialog, registers the audio together with the callback, and then shows the text.
	/// The subtitle lookup acts as the gate: if GetDialog returns null, no audio plays and the
	/// callback never runs, even when clips exist for the pair. Subtitle timing comes from the
	/// RecordDialog time values and audio timing from the clip times, so the two run on separate
	/// schedules.
	/// </summary>
	public static void PlayDialog(int m, int d, Action callback = null, bool isMacro = false){
		DialogViewer.RecordDialog[] records = GetDialog(m,d);
		// Returning here also skips the callback, so a caller waiting on it is never notified for
		// a pair without subtitles.
		if (records == null) {
			return;
		}
		// Audio and the callback timer are registered before ManualShow is called. If the clip
		// array is null, PlayDialogAudio only logs and returns, which drops the callback too,
		// while the subtitles below are still shown.
		PlayDialogAudio (GetDialogAudio (m, d), callback, isMacro);
		// Splits the records into parallel arrays; index i of txts and of fls comes from the same
		// record, so each text stays paired with its time. For a two-line dialog with times 2.9
		// and 3.3, txts receives both texts in order and fls receives {2.9, 3.3}.
		int ln = records.Length;
		string[] txts = new string[ln];
		float[] fls = new float[ln];
		for (int i = 0; i < ln; i++) {
			txts [i] = records [i].text;
			fls [i] = records [i].time;
		}
		// isMacro is passed here as well, so the subtitle display and the clip timers receive the
		// same flag.
		DialogViewer.I.ManualShow(txts,fls,isMacro);
	}

}
