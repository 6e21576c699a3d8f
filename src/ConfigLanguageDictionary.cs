/*
 * Serializable component definition carrying localized strings and a seconds-to-text formatter.
 * Each entry pairs a lookup key with a LocString built from an English and a Russian string, and
 * TextExtention.ConvertKeyToLocString reads it by key.
 */
using System;
using System.Collections.Generic;

[Serializable]
    public class ConfigLanguageDictionary : EntityComponentDefinition
    {
         public Dictionary<string, LocString> dict = new()
         {
             {"textTimeToComplete", new("Time to complete this cycle: ", "Время прохождения этого цикла: ")},
             {"textTimeToWinGame", new("Time to complete game: ", "Время прохождения игры: ")},
             
             {"zapName", new("...", "Аккумулятор!")}, {"zapEffect", new("...", "При клике c шансом 60% появляется цепная молния\nАвтоклик срабатывает на половину меньше")},
             {"luckName", new("...", "Клевер!")}, {"luckEffect", new("...", "Центральные лунки плинко-молотилко имеют х10")},
             {"DiplopiaName", new("...", "Диплопия!")}, {"DiplopiaEffect", new("...", "При посадке есть шанс 60%, что рядом с ним посадится ещё.\nНа него тоже действует эффект!")},
             {"fingerName", new("...", "Золотой палец!")}, {"fingerEffect", new("...", "Получи 1 сок за клик по овощу")},
             {"kingName", new("...", "Взор короля!")}, {"kingEffect", new("...", "Начальные 3 клетки огорода имеют х3 к получаемому урону!")},
             {"scissorsName", new("...", "Ножницы!")}, {"scissorsEffect", new("...", "При сборе овоща кладёшь х2 в плинко-молотилко")},
         };
         /// <summary>
         /// Splits a count of seconds into parts. With withHours, minutes wrap at 60, so 3725 gives
         /// 1 hours, 2 minutes and 5 seconds. Without it, hours are dropped and minutes do not
         /// wrap, so 3725 gives 62 minutes and 5 seconds.
         /// </summary>
         public string ConvertNumberToTime(int value, bool withHours)
         {
             int hours = value / 3600;
             int minutes = value / 60;
             if (withHours)
                 minutes %= 60;
             int seconds = value % 60;
             // The leading ToString() turns the sum into string concatenation, so each later
             // LocString operand is converted through its ToString.
             if (withHours)
                 return hours + new LocString(" hours, ", " часов, ").ToString() + minutes + new LocString(" minutes and ", " минут и ") + seconds + new LocString(" seconds", " секунд");
             else
                 return minutes + new LocString(" minutes and ", " минут и ").ToString() + seconds + new LocString(" seconds", " секунд");
         }
    }
