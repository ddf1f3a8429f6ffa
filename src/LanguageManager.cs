/*
 * Holds the game's localized UI text as an in-memory table: an outer dictionary keyed by a
 * lowercase language identifier, whose values are inner dictionaries mapping the English source
 * phrase to its translation. Code chooses a language by taking one inner dictionary out of the
 * table and storing it in the shared current-language field. Later text lookups go through that
 * field. Nothing is loaded from disk; all text is built into the static initializer. The field
 * therefore has to be assigned before any lookup through it.
 */
using System.Collections.Generic;

/// <summary>
/// Static holder with no methods, so all selection and lookup logic lives with callers. The type's
/// static field initializers run once, before the class is first used. If the table initializer
/// throws, for example on a duplicate key, each later use of the class fails with a
/// TypeInitializationException rather than the original error.
/// </summary>
public static class LanguageManager
{
    public static Dictionary<string, Dictionary<string, string>> languageDict = new Dictionary<string, Dictionary<string, string>>
        {
            { "english", new Dictionary<string, string>
                {
                    { "Name", "English" },
                    { "Learn to Stack", "Learn to Stack" },
                    { "Flip It", "Flip It" },
                    { "Jump Up", "Jump Up" },
                    { "The Partitioner", "The Partitioner" },
                    { "Do Swap", "Do Swap" },
                    { "God Tile", "God Tile" },
                    { "Interchange Arena", "Interchange Arena" },
                    { "Journey Ends", "Journey Ends" },
                    { "CONGRATULATIONS!", "CONGRATULATIONS!" },
                    { "Completed", "Completed" },
                    { "Ad unavailable!", "Ad unavailable!" },
                    { "Cloud Service Enabled!", "Cloud Service Enabled!" },
                    { "Cloud Service Disabled!", "Cloud Service Disabled!" },
                    { "You've already purchased this item.", "You've already purchased this item." },
                    { "No purchase found!", "No purchase found!" },
                    { "Purchase Restored", "Purchase Restored" },
                    { "Something went wrong. Please try again later!", "Something went wrong. Please try again later!" },
                    { "Power Saver Mode On", "Power Saver Mode On" },
                    { "Power Saver Mode Off", "Power Saver Mode Off" },
                    { "Music On", "Music On" },
                    { "Music Off", "Music Off" },
                    { "Sound On", "Sound On" },
                    { "Sound Off", "Sound Off" },
                    //nag dialog
                    { "Buy", "Buy" },
                    { "Free", "Free" },
                    { "Or", "Or" },
                    { "Buy desc", "Stuck? Get permanent access to step by step solutions for every puzzle." },
                    { "All Puzzle Solutions", "All Puzzle Solutions" },
                    //success dialog
                    { "Success", "Success" },
                    { "Solutions", "Solutions" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Watch Ad", "Watch Ad" }
                }
            },
            //German@German 
            { "german", new Dictionary<string, string>
                {
                    { "Name", "Deutsch" },
                    { "Learn to Stack", "Stapellektion" },
                    { "Flip It", "Drehsache" },
                    { "Jump Up", "Hoch damit" },
                    { "The Partitioner", "Der Teiler" },
                    { "Do Swap", "Tauschgeschäft" },
                    { "God Tile", "Gottkachel" },
                    { "Interchange Arena", "Austauscharena" },
                    { "Journey Ends", "Ende der Reise" },
                    { "CONGRATULATIONS!", "Glückwunsch!" },
                    { "Completed", "Abgeschlossen" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Ad unavailable!", "Keine Werbung gefunden!" },
                    { "Cloud Service Enabled!", "Cloud-Service an!" },
                    { "Cloud Service Disabled!", "Cloud-Service aus!" },
                    { "You've already purchased this item.", "Gegenstand schon gekauft!" },
                    { "No purchase found!", "Kein Kauf gefunden!" },
                    { "Purchase Restored", "Kauf wiederhergestellt." },
                    { "Something went wrong. Please try again later!", "Kauf nicht möglich. Bitte noch einmal versuchen." },
                    { "Power Saver Mode On", "Energiesparmodus an!" },
                    { "Power Saver Mode Off", "Energiesparmodus aus!" },
                    { "Music On", "Musik an" },
                    { "Music Off", "Musik aus" },
                    { "Sound On", "Ton an" },
                    { "Sound Off", "Ton aus" },
                    //nag dialog
                    { "Buy", "Kaufen" },
                    { "Free", "Frei" },
                    { "Or", "Oder" },
                    { "Buy desc", "Du hängst fest? Hol dir Lösungen für alle Rätsel." },
                    { "All Puzzle Solutions", "Alle Rätsellösungen" },
                    //success dialog
                    { "Success", "Erfolg" },
                    { "Solutions", "Lösungen" },
                    { "Watch Ad", "Werbung anschauen" }
                }
            },
            //Spanish@Spanish 
            { "spanish", new Dictionary<string, string>
                {
                    { "Name", "Español" },
                    { "Learn to Stack", "Aprender a apilar" },
                    { "Flip It", "Volteo" },
                    { "Jump Up", "Saltar encima" },
                    { "The Partitioner", "El particionador" },
                    { "Do Swap", "Trueque" },
                    { "God Tile", "Baldosa dios" },
                    { "Interchange Arena", "Área de intercambio" },
                    { "Journey Ends", "Fin del camino" },
                    { "CONGRATULATIONS!", "¡Felicidades!" },
                    { "Completed", "Completado" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "Servicio en la nube activado!" },
                    { "Cloud Service Disabled!", "Servicio en la nube desactivado!" },
                    { "Power Saver Mode On", "Modo de ahorro de energía activado" },
                    { "Power Saver Mode Off", "Modo de ahorro de energía desactivado" },
                    { "Music On", "Música activada" },
                    { "Music Off", "Música desactivada" },
                    { "Sound On", "Sonido activado" },
                    { "Sound Off", "Sonido desactivado" },

                    { "Buy desc", "¿Atascado? Soluciones para todos los rompecabezas."},
                    { "All Puzzle Solutions", "Todas las soluciones del rompecabezas" },
                    { "Ad unavailable!", "Anuncio no disponible!" },
                    { "You've already purchased this item.", "¡Artículo ya comprado!" },
                    { "No purchase found!", "No se encontró compra" },
                    { "Purchase Restored", "Compra restaurada" },
                    { "Something went wrong. Please try again later!", "No es posible compra. Intentar de nuevo!" },
                    { "Buy", "Comprar" },
                    { "Free", "Libre" },
                    { "Or", "O bien" },
                    //success dialog
                    { "Success", "¡Éxito" },
                    { "Solutions", "Soluciones" },
                    { "Watch Ad", "Ver anuncio" }
                }
            },
            //French@French 
            { "french", new Dictionary<string, string>
                {
                    { "Name", "Français" },
                    { "Learn to Stack", "Apprendre à empiler" },
                    { "Flip It", "Retourner" },
                    { "Jump Up", "Sauter" },
                    { "The Partitioner", "Séparer" },
                    { "Do Swap", "Permuter" },
                    { "God Tile", "Case de Dieu" },
                    { "Interchange Arena", "Échiquier d’échange" },
                    { "Journey Ends", "Fin du voyage" },
                    { "CONGRATULATIONS!", "Félicitations\u00A0!" },
                    { "Completed", "Terminé" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "Service Cloud On!" },
                    { "Cloud Service Disabled!", "Service Cloud Off!" },
                    { "Power Saver Mode On", "Mode économie d'énergie On" },
                    { "Power Saver Mode Off", "Mode économie d'énergie Off" },
                    { "Music On", "Musique On" },
                    { "Music Off", "Musique Off" },
                    { "Sound On", "Son On" },
                    { "Sound Off", "Son Off" },

                    { "Buy desc", "Coincé ? Obtenez des solutions pour tous les puzzles."},
                    { "All Puzzle Solutions", "Solutions pour tous les puzzles" },
                    { "Ad unavailable!", "Publicité indisponible!" },
                    { "You've already purchased this item.", "Objet déjà acheté !" },
                    { "No purchase found!", "Aucun achat trouvé" },
                    { "Purchase Restored", "Achat restauré" },
                    { "Something went wrong. Please try again later!", "Impossible d'acheter. Veuillez réessayer" },
                    { "Buy", "Acheter" },
                    { "Free", "Gratuit" },
                    { "Or", "Ou" },
                    //success dialog
                    { "Success", "Succès " },
                    { "Solutions", "Solutions" },
                    { "Watch Ad", "Voir publicité" }
                }
            },
            //Italian@Italian 
            { "italian", new Dictionary<string, string>
                {
                    { "Name", "Italiano" },
                    { "Learn to Stack", "Impila" },
                    { "Flip It", "Lancia" },
                    { "Jump Up", "Salta" },
                    { "The Partitioner", "Il divisore" },
                    { "Do Swap", "Lo scambiatore" },
                    { "God Tile", "Tassello divino" },
                    { "Interchange Arena", "Area di scambio" },
                    { "Journey Ends", "Fine percorso" },
                    { "CONGRATULATIONS!", "Congratulazioni!" },
                    { "Completed", "completato" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "Servizio cloud on!" },
                    { "Cloud Service Disabled!", "Servizio cloud off!" },
                    { "Power Saver Mode On", "Modalità risparmio energia on" },
                    { "Power Saver Mode Off", "Modalità risparmio energia off" },
                    { "Music On", "Musica on" },
                    { "Music Off", "Musica off" },
                    { "Sound On", "Suoni on" },
                    { "Sound Off", "Suoni off" },

                    { "Buy desc", "Bloccato? Ottieni le soluzioni a tutti i puzzle."},
                    { "All Puzzle Solutions", "Tutte le soluzioni dei puzzle" },
                    { "Ad unavailable!", "Annuncio non disponibile!" },
                    { "You've already purchased this item.", "Voce già acquistata" },
                    { "No purchase found!", "Nessun acquisto trovato" },
                    { "Purchase Restored", "Acquisto ripristinato" },
                    { "Something went wrong. Please try again later!", "Impossibile acquistare. Si prega di riprovare" },
                    { "Buy", "Acquistare" },
                    { "Free", "Libero" },
                    { "Or", "O" },
                    //success dialog
                    { "Success", "Completato" },
                    { "Solutions", "Soluzioni" },
                    { "Watch Ad", "Guarda annuncio" }
                }
            },
            //Japanese@日本語
            { "japanese", new Dictionary<string, string>
                {
                    { "Name", "日本語" },
                    { "Learn to Stack", "スタックすることを学ぶ" },
                    { "Flip It", "フリップする" },
                    { "Jump Up", "ジャンプする" },
                    { "The Partitioner", "分割する" },
                    { "Do Swap", "交換する" },
                    { "God Tile", "ゴッドタイル" },
                    { "Interchange Arena", "インターチェンジアリーナ" },
                    { "Journey Ends", "旅の終わり" },
                    { "CONGRATULATIONS!", "おめでとうございます！" },
                    { "Completed", "を完了" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "クラウドサービス オン!" },
                    { "Cloud Service Disabled!", "クラウドサービス オフ!" },
                    { "Power Saver Mode On", "省電力モード オン" },
                    { "Power Saver Mode Off", "省電力モード オフ" },
                    { "Music On", "音楽 オン" },
                    { "Music Off", "音楽 オフ" },
                    { "Sound On", "効果音 オン " },
                    { "Sound Off", "効果音 オフ" },

                    { "Buy desc", "詰まりましたか？すべてのパズルの解答を入手."},
                    { "All Puzzle Solutions", "すべてのパズルの解答" },
                    { "Ad unavailable!", "広告利用不可!" },
                    { "You've already purchased this item.", "アイテムをすでに購入しています!" },
                    { "No purchase found!", "購入が見つかりません!" },
                    { "Purchase Restored", "購入を復元しました" },
                    { "Something went wrong. Please try again later!", "購入できません. もう一度お試しください" },
                    { "Buy", "購入" },
                    { "Free", "無料" },
                    { "Or", "あるいは" },
                    //success dialog
                    { "Success", "成功" },
                    { "Solutions", "ソリューション" },
                    { "Watch Ad", "広告を表示" }
                }
            },
            //Brazilian@Português-Brasil
            { "brazilian", new Dictionary<string, string>
                {
                    { "Name", "Português-Brasil" },
                    { "Learn to Stack", "Aprenda a empilhar" },
                    { "Flip It", "Inverter" },
                    { "Jump Up", "Pule" },
                    { "The Partitioner", "O Divisor" },
                    { "Do Swap", "Alternar" },
                    { "God Tile", "Deus" },
                    { "Interchange Arena", "Troque de arena" },
                    { "Journey Ends", "A jornada termina" },
                    { "CONGRATULATIONS!", "Parabéns!" },
                    { "Completed", "Concluído" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "Serviço de nuvem ativado!" },
                    { "Cloud Service Disabled!", "Serviço de nuvem desativado!" },
                    { "Power Saver Mode On", "Modo de economia de energia ativado" },
                    { "Power Saver Mode Off", "Modo de economia de energia desativado" },
                    { "Music On", "Música ativada" },
                    { "Music Off", "Música desativada" },
                    { "Sound On", "Som ativado" },
                    { "Sound Off", "Som desativado" },

                    { "Buy desc", "Emperrou? Ganhe soluções para todos os quebra-cabeças."},
                    { "All Puzzle Solutions", "Todas as soluções do quebra-cabeça" },
                    { "Ad unavailable!", "Anúncio indisponível!" },
                    { "You've already purchased this item.", "O item já foi comprado!" },
                    { "No purchase found!", "Nenhuma compra encontrada" },
                    { "Purchase Restored", "Compra restaurada" },
                    { "Something went wrong. Please try again later!", "Não é possível comprar. Tente novamente" },
                    { "Buy", "Comprar" },
                    { "Free", "Gratuito" },
                    { "Or", "Ou" },
                    //success dialog
                    { "Success", "Êxito" },
                    { "Solutions", "Soluções" },
                    { "Watch Ad", "Assista o anúncio" }
                }
            },
            //Russian@Русский
            { "russian", new Dictionary<string, string>
                {
                    { "Name", "Русский" },
                    { "Learn to Stack", "Учимся перемещатьr" },
                    { "Flip It", "Поворот" },
                    { "Jump Up", "Телепортация" },
                    { "The Partitioner", "Разделение" },
                    { "Do Swap", "Смена" },
                    { "God Tile", "Волшебная плитка" },
                    { "Interchange Arena", "Перестановка" },
                    { "Journey Ends", "Заключительный этап" },
                    { "CONGRATULATIONS!", "Поздравляем!" },
                    { "Completed", "завершено" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "Облачные службы вкл!" },
                    { "Cloud Service Disabled!", "Облачные службы выкл!" },
                    { "Power Saver Mode On", "Режим энергосбережения вкл" },
                    { "Power Saver Mode Off", "Режим энергосбережения выкл" },
                    { "Music On", "Музыка вкл" },
                    { "Music Off", "Музыка выкл" },
                    { "Sound On", "Звук вкл" },
                    { "Sound Off", "Звук выкл" },

                    { "Buy desc", "Не получается? Получить решения для всех головоломок."},
                    { "All Puzzle Solutions", "Решения для всех головоломок" },
                    { "Ad unavailable!", "Реклама недоступна!" },
                    { "You've already purchased this item.", "Элемент уже куплен!" },
                    { "No purchase found!", "Покупки не найдены" },
                    { "Purchase Restored", "Покупка восстановлена" },
                    { "Something went wrong. Please try again later!", "Не удается купить. Повторите попытку" },
                    { "Buy", "купить" },
                    { "Free", "Бесплатно" },
                    { "Or", "Или" },
                    //success dialog
                    { "Success", "Успешно" },
                    { "Solutions", "Решения" },
                    { "Watch Ad", "Смотреть рекламу" }
                }
            },
            //Simplified Chinese@简体中文
            { "schinese", new Dictionary<string, string>
                {
                    { "Name", "简体中文" },
                    { "Learn to Stack", "学习堆叠。" },
                    { "Flip It", "翻转" },
                    { "Jump Up", "跳起来" },
                    { "The Partitioner", "分割" },
                    { "Do Swap", "交换" },
                    { "God Tile", "上帝拼贴" },
                    { "Interchange Arena", "交换舞台" },
                    { "Journey Ends", "旅程结束" },
                    { "CONGRATULATIONS!", "祝贺您！" },
                    { "Completed", "已完成" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "云服务开!" },
                    { "Cloud Service Disabled!", "云服务关!" },
                    { "Power Saver Mode On", "节能模式开" },
                    { "Power Saver Mode Off", "节能模式关" },
                    { "Music On", "音乐开" },
                    { "Music Off", "音乐关" },
                    { "Sound On", "声音开" },
                    { "Sound Off", "声音关" },

                    { "Buy desc", "束手无策？获取所有难题的解答."},
                    { "All Puzzle Solutions", "难题解答" },
                    { "Ad unavailable!", "广告不可用!" },
                    { "You've already purchased this item.", "物品已购买!" },
                    { "No purchase found!", "未找到购买" },
                    { "Purchase Restored", "购买已恢复" },
                    { "Something went wrong. Please try again later!", "无法购买. 请重试" },
                    { "Buy", "购买" },
                    { "Free", "免费" },
                    { "Or", "或" },
                    //success dialog
                    { "Success", "成功" },
                    { "Solutions", "解决方案" },
                    { "Watch Ad", "观看广告" }
                }
            },
            //Traditional Chinese@繁體中文
            { "tchinese", new Dictionary<string, string>
                {
                    { "Name", "繁體中文" },
                    { "Learn to Stack", "了解如何堆疊" },
                    { "Flip It", "翻轉" },
                    { "Jump Up", "跳動" },
                    { "The Partitioner", "分割" },
                    { "Do Swap", "交換" },
                    { "God Tile", "上帝拼貼" },
                    { "Interchange Arena", "交換競技場" },
                    { "Journey Ends", "旅程結束" },
                    { "CONGRATULATIONS!", "恭喜！" },
                    { "Completed", "已完成" },
                    { "New Book Unlocked", "New Book Unlocked" },
                    { "Cloud Service Enabled!", "雲端服務開啟!" },
                    { "Cloud Service Disabled!", "雲端服務關閉!" },
                    { "Power Saver Mode On", "省電模式開啟" },
                    { "Power Saver Mode Off", "省電模式關閉" },
                    { "Music On", "音樂開啟" },
                    { "Music Off", "音樂關閉" },
                    { "Sound On", "聲音開啟" },
                    { "Sound Off", "聲音關閉" },

                    { "Buy desc", "遇到難題？獲取所有拼圖的解決方案."},
                    { "All Puzzle Solutions", "所有的拼圖解決方案" },
                    { "Ad unavailable!", "廣告不可用!" },
                    { "You've already purchased this item.", "物品已購買!" },
                    { "No purchase found!", "未發現購買" },
                    { "Purchase Restored", "已復原購買" },
                    { "Something went wrong. Please try again later!", "無法購買. 請重試" },
                    { "Buy", "購買" },
                    { "Free", "免費" },
                    { "Or", "或" },
                    //success dialog
                    { "Success", "成功" },
                    { "Solutions", "解決方案" },
                    { "Watch Ad", "觀看廣告" }
                }
            }
        };

    /// <summary>
    /// Starts as null, the default for a static reference field, and stays null until something
    /// assigns it. Indexing it before then throws NullReferenceException. It is meant to reference
    /// one of the inner dictionaries of languageDict, not a copy of it. Assigning
    /// languageDict["german"] makes currentLanguage["Music On"] return "Musik an". Any later edit
    /// made through either reference is visible through the other. Switching language at runtime
    /// only repoints this field. Text that callers have already fetched does not update unless it
    /// is looked up again.
    /// </summary>
    public static Dictionary<string, string> currentLanguage;
}
