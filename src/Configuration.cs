using System.Linq;
using UnityEngine;

/* 
 * Тип: Скрипт ScriptableObject
 * Класс: Configuration
 * Описание: Объект с основными настройками игры.
 */

[ExecuteInEditMode]
public class Configuration : ScriptableObject
{
	//Основные настройки игры;
	public GeneralSettings General;

	//Настройки объектов (ракушки, звуки);
	public ObjectsSettings Objects;

	//Настройки бафов;
	public BuffsSettings Buffs;

	//Настройки драконов;
	public DragonsSettings Dragons;

	//Настройки аркадного режима;
	public ArcadeSettings Arcade;

	//Настройки квестового режима;
	public QuestSettings Quest;

	//Настройки режима "пещера";
	public CaveSettings Cave;

	public RouletteSettings Roulette;
	#region Class Definitions

	//Класс: общие настройки игры;
	[System.Serializable]
	public class GeneralSettings
	{
		//Настройки кнопок в игре;
		public ButtonsPlace Buttons;
		
		//Если эта галочка включена, то все сложности в игре будут разблокированы;
		public bool AllDiffUnlocked;

		//Включен ли туториал, или больше не показывается? (только обучение в игре);
		public bool IsTutorialActive;
		
		//Должны ли обложки с кнопками выбора уровней быть?
		public bool Covers;

		//Если данная настройка активна, то будет использовано особое значение fps, если нет, то будет использовано значение ниже;
		public bool FPSPlayer;

		//Значение fpsUI, если вторая настройка активна (тоесть UI будет с таким fps'ом в любом случае), 
		//тоесть fps повышается у игрока (у мульиков это 20-30 fps).
		public int FpsUI;

		//Тоже самое, только для игры.
		public int FPSGame;

		//Подбор шелкицы "зависнув" до нее по gyro;
		public bool CollectBySpotGyroOn;

		//Подбор шелкицы просто подъехав к ней по gyro;
		public bool CollectBySpotGyroOff;

		//Стартовые ресурсы;
		public ObjectCost StartResources;
		/// <summary>
		/// Number of difficulties, clamped to 1..20 in OnValidate. It never exceeds the twenty
		/// DifficultyN entries in each per-difficulty table.
		/// </summary>
		public int TotalDifficulties;

		//Настройки свайпов (режим управления);
		[Tooltip("Настройки свайпов (режим управления);")]
		public SwipesSettings Swipes;

		//Настройки тумана (только для аркады);
		[Tooltip("Настройки тумана (только для аркады);")]
		public FogSettings Fog;

		//Background settings
		public BackgroundSettings Background;

		//Настройки магазина;
		public ShopSettings Shop;

		//Проверка правильности данных;
		public void OnValidate()
		{
			// Both frame-rate values are kept within 10..60.
			FpsUI = Mathf.Clamp(FpsUI, 10, 60);
			FPSGame = Mathf.Clamp(FPSGame, 10, 60);
			TotalDifficulties = Mathf.Clamp(TotalDifficulties, 1, 20);
			// Nested sections are validated only through these calls. Background has no OnValidate
			// and is not called here.
			StartResources.OnValidate();
			Fog.OnValidate();
			Swipes.OnValidate();
			Shop.OnValidate();
		}

		//Кнопки в игре;
		[System.Serializable]
		public class ButtonsPlace
		{

		}

		//Настройки тумана;
		[System.Serializable]
		public class FogSettings
		{
			//Активен ли?
			public bool IsEnabled;

			//Режим (только для аркадного режима);
			public FogMode Mode;

			//Цвет (только для аркадного режима);
			public Color FogColor;

			//Начало расстояния (только для аркадного режима);
			public float FogStartDistance;

			//Конец расстояния (только для аркадного режима);
			public float FogEndDistance;

			//Плотность (только для аркадного режима);
			public float FogDensity;

			public void OnValidate()
			{
				// Start and end distances are each clamped to 0..1000 separately. Density shares
				// the same range.
				FogStartDistance = Mathf.Clamp(FogStartDistance, 0, 1000);
				FogEndDistance = Mathf.Clamp(FogEndDistance, 0, 1000);
				FogDensity = Mathf.Clamp(FogDensity, 0, 1000);
			}

			public LocationFogSettings ToLocationFog
			{
				get
				{
					// Each read builds a new LocationFogSettings from the current fields. Later
					// edits here do not reach an object that was already returned.
					return new LocationFogSettings()
					{
						fog = IsEnabled,
						fogColor = FogColor,
						fogMode = Mode,
						fogDensity = FogDensity,
						fogEndDistance = FogEndDistance,
						fogStartDistance = FogStartDistance
					};
				}
			}
		}

        [System.Serializable]
        public class SwipesSettings
        {
            //Чувствительность свайпов по горизонтали (Ось Х);
            public float XSens;

            //Чувствительность свайпов по вертикели (Ось У);
            public float YSens;

            public float SmoothFactor;

            public void OnValidate()
            {
                // Swipe sensitivities may be negative (-100..100), unlike the arcade camera XSens
                // and YSens, which are 0..10.
                XSens = Mathf.Clamp(XSens, -100, 100);
                YSens = Mathf.Clamp(YSens, -100, 100);
                // SmoothFactor is 0..100. Zero is allowed.
                SmoothFactor = Mathf.Clamp(SmoothFactor, 0, 100);
            }
        }
        
        [System.Serializable]
        public class BackgroundSettings
        {
            /// <summary>
            /// Range only limits the inspector slider. OnValidate does not clamp these alphas, so
            /// values set from code or loaded data are not bounded.
            /// </summary>
            [Range(0f, 1f)] public float MainBackAlpha;
            [Range(0f, 1f)] public float LocationBackAlpha;
            [Range(0f, 1f)] public float CaveBackAlpha;
            public Color MainBackColor;
            public Color MainFadeColor;
            public Color LocationBackColor;
            public Color CaveBackColor;
        }
		
		//Класс: настройки магазина;
		[System.Serializable]
		public class ShopSettings
		{
			//Сколько раков будет начислено за просмотр рекламы;
			[HideInInspector]
			public int CoinsAdsReward;

			//Цены на ракушки;
			public int CoinsSell1;
			public int CoinsSell2;
			public int CoinsSell3;

			//Сколько ракушек за кристалл?
			public int CoinsToCrystalsExchangeCount;

			public void OnValidate()
			{
				// Sell prices and the exchange count are only floored at 0. There is no ceiling,
				// and zero is allowed.
				CoinsSell1 = Mathf.Max(0, CoinsSell1);
				CoinsSell2 = Mathf.Max(0, CoinsSell2);
				CoinsSell3 = Mathf.Max(0, CoinsSell3);
				CoinsToCrystalsExchangeCount = Mathf.Max(0, CoinsToCrystalsExchangeCount);
			}
		}
	}

	//Класс: настройки объектов (звуки, так же здесь размещается содержимое сундуков);
	[System.Serializable]
	public class ObjectsSettings
	{
		//Максимальное колличество точек спавна (настройки самих точек находятся в папке Resources/Data)
		[HideInInspector]
		public int MaxSpawnPointsCount = 200;
		//Время поиска в проигрывателе;
		public int SearchTime;

		//Класс: настройки цен объектов;
		[System.Serializable]
		public class CostSettings
		{
			//Цена для сокровищ с алфавитом;
			public ObjectCost Alphabet;

			//Цена для сокровищ с фруктами;
			public ObjectCost Fruits;

			//Цена для сокровищ с конфетами;
			public ObjectCost Sweets;

			//Цена для сокровищ с цветами;
			public ObjectCost Flowers;

			//Цена для сокровищ с машинами;
			public ObjectCost Cars;

			//Цена для сокровищ с животными;
			public ObjectCost Animals;

			//Получает цену по пощиции объекта (для панели сундуков);
			public ObjectCost GetCostByEnum(ItemType code)
			{
				switch (code)
				{
					case ItemType.Alphabet:
						return Alphabet;
					case ItemType.Animals:
						return Animals;
					case ItemType.Fruits:
						return Fruits;
					case ItemType.Sweets:
						return Sweets;
					case ItemType.Flowers:
						return Flowers;
					case ItemType.Cars:
						return Cars;
				}

				// An unmatched ItemType falls through to a new default-constructed ObjectCost
				// instead of throwing. An unknown item therefore reads as that default cost and is
				// not tied to any field of this asset.
				return new ObjectCost();
			}

			public void OnValidate()
			{
				Animals.OnValidate();
				Alphabet.OnValidate();
				Fruits.OnValidate();
				Sweets.OnValidate();
				Flowers.OnValidate();
				Cars.OnValidate();
			}
		}

		//Класс: настройки цен ракушек;
		[System.Serializable]
		public class ShellCostSettings
		{
			//Цена ракушек;
			public ObjectCost Shell1, Shell2, Shell3, Shell4, Shell5, Shell6, Shell7, Shell8, Shell9, Shell10;

			//Получает цену ракушки по ее номеру;
			public ObjectCost GetCostByNumber(int number)
			{
				// The number is 1-based, so 0 throws. The upper bound comes from ShellCostsNumber,
				// which counts fields by name, so adding a Shell11 field widens the valid range on
				// its own.
				if (number < 1 || number > ShellCostsNumber)
				{
					throw new System.ArgumentException("Incorrect difficulty number!");
				}
				// The field name is built from the number, so the fields must stay public and be
				// named exactly Shell1..Shell10. If one is renamed, GetField returns null and this
				// line throws.
				return (ObjectCost)GetType().GetField("Shell" + number).GetValue(this);
			}

			public ObjectCost[] Costs
			{
				// This takes every public field whose name contains "Shell" and casts it to
				// ObjectCost. A new public field of another type with "Shell" anywhere in its name
				// would make the cast throw. Each read reflects again and returns a new array.
				get { return GetType().GetFields().Where(f => f.Name.Contains("Shell")).Select(n => (ObjectCost)n.GetValue(this)).ToArray(); }
			}

			public int ShellCostsNumber
			{
				// Properties are not fields, so Costs and this count are not included in it. With
				// the ten shells declared, this returns 10.
				get { return GetType().GetFields().Where(f => f.Name.Contains("Shell")).Count(); }
			}

			public void OnValidate()
			{
				Shell1.OnValidate();
				Shell2.OnValidate();
				Shell3.OnValidate();
				Shell4.OnValidate();
				Shell5.OnValidate();
				Shell6.OnValidate();
				Shell7.OnValidate();
				Shell8.OnValidate();
				Shell9.OnValidate();
				Shell10.OnValidate();
			}
		}

		public CostSettings Cost;
		public ShellCostSettings Shells;

		public void OnValidate()
		{
			// SearchTime is 1..1000, so it is never zero.
			SearchTime = Mathf.Clamp(SearchTime, 1, 1000);
			Cost.OnValidate();
			Shells.OnValidate();
		}
	}

	//Класс: настройки бафов (бафы игрока, например ускорение, скорость или спасение);
	[System.Serializable]
	public class BuffsSettings
	{
		//Класс: настройки цены условного улучшенмия;
		[System.Serializable]
		public class CostSettings
		{
			public ObjectCost Upgrade1, Upgrade2, Upgrade3, Upgrade4, Upgrade5;

			//Получает цену по улучшению;
			public ObjectCost GetCostByUpgrade(int upgrade)
			{
				if (upgrade < 1 || upgrade > CostsNumber)
				{
					throw new System.ArgumentException("Incorrect difficulty number!");
				}
				return (ObjectCost)GetType().GetField("Upgrade" + upgrade).GetValue(this);
			}

			public ObjectCost[] Costs
			{
				get { return GetType().GetFields().Where(f => f.Name.Contains("Upgrade")).Select(n => (ObjectCost)n.GetValue(this)).ToArray(); }
			}

			public int CostsNumber
			{
				get { return GetType().GetFields().Where(f => f.Name.Contains("Upgrade")).Count(); }
			}

			public void OnValidate()
			{
				Upgrade1.OnValidate();
				Upgrade2.OnValidate();
				Upgrade3.OnValidate();
				Upgrade4.OnValidate();
				Upgrade5.OnValidate();
			}
		}

		//Класс: настройки значений для скилла;
		[System.Serializable]
		public class ValuesWithoutFirstSettings
		{
			public float Upgrade1, Upgrade2, Upgrade3, Upgrade4, Upgrade5;

			//Получает взначение скилла по улучшению;
			public float GetByUpgrade(int upgrade)
			{
				if (upgrade < 1 || upgrade > ValuesNumber)
				{
					throw new System.ArgumentException("Incorrect difficulty number!");
				}
				return (float)GetType().GetField("Upgrade" + upgrade).GetValue(this);
			}

			public float[] Values
			{
				get { return GetType().GetFields().Where(f => f.Name.Contains("Upgrade")).Select(n => (float)n.GetValue(this)).ToArray(); }
			}

			public int ValuesNumber
			{
				get { return GetType().GetFields().Where(f => f.Name.Contains("Upgrade")).Count(); }
			}

			public void OnValidate()
			{
				// Each upgrade level is bounded to 0..100 on its own. Nothing orders the levels
				// against one another.
				Upgrade1 = Mathf.Clamp(Upgrade1, 0, 100);
				Upgrade2 = Mathf.Clamp(Upgrade2, 0, 100);
				Upgrade3 = Mathf.Clamp(Upgrade3, 0, 100);
				Upgrade4 = Mathf.Clamp(Upgrade4, 0, 100);
				Upgrade5 = Mathf.Clamp(Upgrade5, 0, 100);
			}
		}

		//Класс: настройки значений для улучшения;
		[System.Serializable]
		public class SkillValuesSettings
		{
			public ValuesWithoutFirstSettings Duration, Cooldown;

			/// <summary>
			/// Virtual so the speed, treasure and multiplier values can add their extra field after
			/// the shared Duration and Cooldown checks.
			/// </summary>
			public virtual void OnValidate()
			{
				Duration.OnValidate();
				Cooldown.OnValidate();
			}
		}

		//Класс: настройки скиллов;
		[System.Serializable]
		public abstract class SkillSettings
		{
			public CostSettings Cost;

			public virtual void OnValidate()
			{
				Cost.OnValidate();
			}
		}

		//Класс: настройки бафов;
		[System.Serializable]
		public abstract class BuffSettings
		{
			//Класс: стоимостей бафов в разными сложностями;
			[System.Serializable]
			public class BuffCostSettings
			{
				public ObjectCost Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает цену дванной сложности;
				public ObjectCost GetCostByDifficulty(int diffNumber)
				{
					if (diffNumber < 1 || diffNumber > DifficultiesNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					return (ObjectCost)GetType().GetField("Difficulty" + diffNumber).GetValue(this);
				}

				public ObjectCost[] CostByDifficulties
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (ObjectCost)n.GetValue(this)).ToArray(); }
				}

				public int DifficultiesNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public void OnValidate()
				{
					Difficulty1.OnValidate();
					Difficulty2.OnValidate();
					Difficulty3.OnValidate();
					Difficulty4.OnValidate();
					Difficulty5.OnValidate();
					Difficulty6.OnValidate();
					Difficulty7.OnValidate();
					Difficulty8.OnValidate();
					Difficulty9.OnValidate();
					Difficulty10.OnValidate();
					Difficulty11.OnValidate();
					Difficulty12.OnValidate();
					Difficulty13.OnValidate();
					Difficulty14.OnValidate();
					Difficulty15.OnValidate();
					Difficulty16.OnValidate();
					Difficulty17.OnValidate();
					Difficulty18.OnValidate();
					Difficulty19.OnValidate();
					Difficulty20.OnValidate();
				}
			}

			public BuffCostSettings Cost;

			//Время кулдауна;
			public int Cooldown;

			//Время действия;
			public int Duration;

			public virtual void OnValidate()
			{
				Cost.OnValidate();
				// Cooldown and Duration are at least 1, so neither can be zero.
				Cooldown = Mathf.Clamp(Cooldown, 1, 1000);
				Duration = Mathf.Clamp(Duration, 1, 1000);
			}
		}

		//Класс: настройки бафа ускорения;
		[System.Serializable]
		public class SpeedBuffSettings : BuffSettings
		{
			//Класс: значения скиллов;
			[System.Serializable]
			public class SpeedSkillValuesSettings : SkillValuesSettings
			{
				//Значения для скорости
				public ValuesWithoutFirstSettings Acceleration;

				public override void OnValidate()
				{
					// The base call validates Duration and Cooldown. The extra field is clamped
					// independently of them, so the order of these lines does not change the
					// result.
					base.OnValidate();
					Acceleration.OnValidate();
				}
			}

			//Класс: настройки скорости для бафа;
			[System.Serializable]
			public class SpeedSkillSettings : SkillSettings
			{
				public SpeedSkillValuesSettings Values;

				public override void OnValidate()
				{
					base.OnValidate();
					Values.OnValidate();
				}
			}

			//Коофициент скорости. Ускорение в два раза = в два раза.
			public float Acceleration;

			//Улучшения для скорости;
			public SpeedSkillSettings Updates;

			public override void OnValidate()
			{
				base.OnValidate();
				Updates.OnValidate();
				// The floor of 1 keeps the acceleration factor from going below one. The ceiling
				// is 10.
				Acceleration = Mathf.Clamp(Acceleration, 1f, 10f);
			}
		}

		//Класс: настройки бафа сокровищ;
		[System.Serializable]
		public class TreasuresBuffSetting : BuffSettings
		{
			//Класс: значения скиллов;
			[System.Serializable]
			public class TreasuresSkillValuesSettings : SkillValuesSettings
			{
				//Радиус поиска;
				public ValuesWithoutFirstSettings Radius;

				public override void OnValidate()
				{
					base.OnValidate();
					Radius.OnValidate();
				}
			}

			//Класс: настройки сокровищ для бафа;
			[System.Serializable]
			public class TreasuresSkillSettings : SkillSettings
			{
				public TreasuresSkillValuesSettings Values;

				public override void OnValidate()
				{
					base.OnValidate();
					Values.OnValidate();
				}
			}

			//Радиус поиска, если данный бафф активен;
			public int Radius;

			//Улучшения для сокровищ;
			public TreasuresSkillSettings Updates;

			public override void OnValidate()
			{
				base.OnValidate();
				Updates.OnValidate();
				Radius = Mathf.Clamp(Radius, 1, 1000);
			}
		}

		//Класс: настройки бафа умножения;
		[System.Serializable]
		public class DoubleBuffSetting : BuffSettings
		{
			//Класс: значения скиллов;
			[System.Serializable]
			public class DoubleSkillValuesSettings : SkillValuesSettings
			{
				//Значения для множителя;
				public ValuesWithoutFirstSettings Mult;

				public override void OnValidate()
				{
					base.OnValidate();
					Mult.OnValidate();
				}
			}

			//Класс: настройки умножения для бафа;
			[System.Serializable]
			public class DoubleSkillSettings : SkillSettings
			{
				public DoubleSkillValuesSettings Values;

				public override void OnValidate()
				{
					base.OnValidate();
					Values.OnValidate();
				}
			}

			//Множитель, если данный бафф активен;
			public int Mult;

			//Улучшения для умножения;
			public DoubleSkillSettings Updates;

			public override void OnValidate()
			{
				base.OnValidate();
				Updates.OnValidate();
				// Mult is an int in 1..1000, so it is never below one.
				Mult = Mathf.Clamp(Mult, 1, 1000);
			}
		}

		//Класс: настройки других скиллов;
		[System.Serializable]
		public class OtherSkillSettings : SkillSettings
		{
			//Значения для других скиллов;
			public SkillValuesSettings Values;

			public override void OnValidate()
			{
				base.OnValidate();
				Values.OnValidate();
			}
		}

		//Класс: настройки других бафов;
		[System.Serializable]
		public class OtherBuffSettings : BuffSettings
		{
			//Улучшения для других бафов;
			public OtherSkillSettings Updates;

			public override void OnValidate()
			{
				base.OnValidate();
				Updates.OnValidate();
			}
		}

		//Настройки ускорения;
		public SpeedBuffSettings Speed;

		//Настройки бафа сокровищ;
		public TreasuresBuffSetting Treasures;

		//Настройка бафа невидимости;
		public OtherBuffSettings Hide;

		//Настройки времени;
		public OtherBuffSettings Timer;

		//Настройки умножения;
		public DoubleBuffSetting Double;

		//Настройки сундуков;
		public OtherBuffSettings Objects;

		/// <summary>
		/// Maps each PowerUpId to its section. Hide, Timer and Objects share the OtherBuffSettings
		/// type.
		/// </summary>
		public BuffSettings GetSettingsByPowerUpId(PowerUpId id)
		{
			switch (id)
			{
				case PowerUpId.Treasures:
					return Treasures;
				case PowerUpId.Objects:
					return Objects;
				case PowerUpId.Timer:
					return Timer;
				case PowerUpId.Speed:
					return Speed;
				case PowerUpId.Double:
					return Double;
				case PowerUpId.Hide:
					return Hide;
			}

			// Power-up ids not listed in the switch return null, unlike the cost lookups in this
			// file, which return a new object. Callers must check the result for null before using
			// it.
			return null;
		}

		public void OnValidate()
		{
			Speed.OnValidate();
			Timer.OnValidate();
			Treasures.OnValidate();
			Objects.OnValidate();
			Double.OnValidate();
			Hide.OnValidate();
		}
	}

	//Класс: настройки драконов;
	[System.Serializable]
	public class DragonsSettings
	{
		//Класс: настройки скоростей аниматоров драконов для размеров;
		[System.Serializable]
		public class AnimationSpeedSettings
		{
			public float Size0, Size1, Size2, Size3, Size4, Size5;

			//Получает данные по размеру;
			public float GetSpeedBySize(int size)
			{
				// Unlike the other lookups here, size is 0-based. With Size0..Size5, SpeedsNumber
				// is 6, so the valid sizes are 0..5 and 6 throws.
				if (size < 0 || size >= SpeedsNumber)
				{
					throw new System.ArgumentException("Incorrect difficulty number!");
				}
				// The name is built as "Size" + size, so the fields must keep exactly that prefix
				// and numbering.
				return (float)GetType().GetField("Size" + size).GetValue(this);
			}

			public float[] Speeds
			{
				// Speeds and SpeedsNumber are properties, not fields, so the "Size" match picks up
				// only Size0..Size5.
				get { return GetType().GetFields().Where(f => f.Name.Contains("Size")).Select(n => (float)n.GetValue(this)).ToArray(); }
			}

			public int SpeedsNumber
			{
				get { return GetType().GetFields().Where(f => f.Name.Contains("Size")).Count(); }
			}

			public void OnValidate()
			{
				Size0 = Mathf.Clamp(Size0, 0, 100);
				Size1 = Mathf.Clamp(Size1, 0, 100);
				Size2 = Mathf.Clamp(Size2, 0, 100);
				Size3 = Mathf.Clamp(Size3, 0, 100);
				Size4 = Mathf.Clamp(Size4, 0, 100);
				Size5 = Mathf.Clamp(Size5, 0, 100);
			}
		}

		//Класс: цены драконов;
		[System.Serializable]
		public class CostSettings
		{
			//Цены для драконов-мышей
			public ObjectCost Mouse;

			//Цены для драконов-тигров
			public ObjectCost Tiger;

			//Цены для дракониов-дельфинов
			public ObjectCost Dolphin;

			//Получает цену по типу дракона;
			public ObjectCost GetCostByType(DragonType type)
			{
				switch (type)
				{
					case DragonType.Mouse:
						return Mouse;

					case DragonType.Tiger:
						return Tiger;

					// DragonType.Water maps to the Dolphin fields. All three dragon lookups in
					// this class pair them the same way.
					case DragonType.Water:
						return Dolphin;
				}

				// Any other DragonType gets a new default ObjectCost rather than an exception.
				return new ObjectCost();
			}

			public void OnValidate()
			{
				Mouse.OnValidate();
				Tiger.OnValidate();
				Dolphin.OnValidate();
			}
		}

		//Класс: статов драконов;
		[System.Serializable]
		public class StatsSettings
		{
			//Класс: настройки статов дракона;
			[System.Serializable]
			public class DragonStats
			{
				public int Speed, Vision, Luck;

				public void OnValidate()
				{
					// Per-dragon stats run from 0..100, while the min/max bounds above start at 1.
					Speed = Mathf.Clamp(Speed, 0, 100);
					Vision = Mathf.Clamp(Vision, 0, 100);
					Luck = Mathf.Clamp(Luck, 0, 100);
				}

				/// <summary>
				/// Copies the three stats into a new DragonResource.DragonStats on every call.
				/// </summary>
				public DragonResource.DragonStats ToResourceStats()
				{
					return new DragonResource.DragonStats()
					{
						Luck = Luck,
						Speed = Speed,
						Vision = Vision
					};
				}
			}

			//Настройки статов драконов-мышей;
			public DragonStats Mouse;

			//Настройки статов драконов-тигров;
			public DragonStats Tiger;

			//Настройки статов драконов-дельфинов;
			public DragonStats Dolphin;

			public void OnValidate()
			{
				Mouse.OnValidate();
				Tiger.OnValidate();
				Dolphin.OnValidate();
			}

			public DragonStats GetByType(DragonType type)
			{
				switch (type)
				{
					case DragonType.Mouse:
						return Mouse;
					case DragonType.Tiger:
						return Tiger;
					case DragonType.Water:
						return Dolphin;
				}
				// Any other DragonType gets a new, unclamped DragonStats. It was never passed
				// through OnValidate.
				return new DragonStats();
			}
		}

		//Класс: настройки скинов.
		[System.Serializable]
		public class SkinsSettings
		{
			//Класс: настройки скинов дракона;
			[System.Serializable]
			public class DragonSkinsSettings
			{
				public ObjectCost Skin1, Skin2, Skin3, Skin4, Skin5;

				//Получает цену по номеру скина;
				public ObjectCost GetSkinByNumber(int number)
				{
					if (number < 1 || number > SkinsNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					return (ObjectCost)GetType().GetField("Skin" + number).GetValue(this);
				}

				public ObjectCost[] SkinsCosts
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Skin")).Select(n => (ObjectCost)n.GetValue(this)).ToArray(); }
				}

				public int SkinsNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Skin")).Count(); }
				}

				public void OnValidate()
				{
					Skin1.OnValidate();
					Skin2.OnValidate();
					Skin3.OnValidate();
					Skin4.OnValidate();
					Skin5.OnValidate();
				}
			}

			//Настройки скинов драконов-мышей;
			public DragonSkinsSettings Mouse;

			//Настройки скинов драконов-тигров;
			public DragonSkinsSettings Tiger;

			//Настройки скинов драконов-дельфинов;
			public DragonSkinsSettings Dolphin;

			//Получает настройки по типу дракона;
			public DragonSkinsSettings GetSettingsByType(DragonType type)
			{
				switch (type)
				{
					case DragonType.Mouse:
						return Mouse;
					case DragonType.Tiger:
						return Tiger;
					case DragonType.Water:
						return Dolphin;
				}
				// Any other DragonType gets a new DragonSkinsSettings that is not stored in the
				// asset.
				return new DragonSkinsSettings();
			}

			public void OnValidate()
			{
				Mouse.OnValidate();
				Tiger.OnValidate();
				Dolphin.OnValidate();
			}
		}

		//Минимальная и максимальная скорость;
		public int MinSpeed, MaxSpeed;

		//Минимальный и максимальный зрение (0-50 метров, метры);
		public int MinVision, MaxVision;

		//Минимальное и максимальное везение;
		public int MinLuck, MaxLuck;

		//Настройки статов драконов;
		public StatsSettings Stats;

		//Настройки скоростей аниматоров для размеров;
		public AnimationSpeedSettings AnimSpeed;

		//Настройки цен для драконов;
		public CostSettings Cost;

		//Настройки скинов драконов;
		public SkinsSettings Skins;

		public void OnValidate()
		{
			// Each min/max pair is clamped on its own, with no ordering between the two. Speed
			// goes up to 100000, and vision and luck up to 1000, all with a floor of 1.
			MinSpeed = Mathf.Clamp(MinSpeed, 1, 100000);
			MaxSpeed = Mathf.Clamp(MaxSpeed, 1, 100000);
			MinVision = Mathf.Clamp(MinVision, 1, 1000);
			MaxVision = Mathf.Clamp(MaxVision, 1, 1000);
			MinLuck = Mathf.Clamp(MinLuck, 1, 1000);
			MaxLuck = Mathf.Clamp(MaxLuck, 1, 1000);
			AnimSpeed.OnValidate();
			Cost.OnValidate();
			Skins.OnValidate();
			Stats.OnValidate();
		}
	}

	//Класс: настройки аркадного режима;
	[System.Serializable]
	public class ArcadeSettings
	{
		//Дистанция видимости кристалликов;
		public int CrystalsVisDist;

		//Таймер видимости кристалликов;
		public int CrystalsVisTimer;

		//Интервал между спавном кристалликов;
		public float CrystalsSpawnDelay;

		//Класс: настройки карт;
		[System.Serializable]
		public class MapsSettings
		{
			//Класс: настройки времени карт;
			[System.Serializable]
			public class TimeSettings
			{
				public float Candy, Jungle, Winter, Desert, Village, Space;

				public float GetTimeByLocation(Locations location)
				{
					switch (location)
					{
						case Locations.World1:
							return Candy;
						case Locations.World2:
							return Jungle;
						case Locations.World3:
							return Winter;
						case Locations.World4:
							return Desert;
						case Locations.World5:
							return Village;
						case Locations.World6:
							return Space;
						default:
							// Only World1..World6 are accepted. Any other Locations value throws.
							// World1..World6 map in order to Candy, Jungle, Winter, Desert,
							// Village and Space.
							throw new System.ArgumentException("Uncorrect location!");
					}
				}

				public float GetTimeByMap(int mapNumber)
				{
					switch (mapNumber)
					{
						// mapNumber is 1-based: 1 is Candy and 6 is Space. Values 0 and 7 or more
						// throw. TimeByMaps uses the same order, so map N is at index N-1.
						case 1:
							return Candy;
						case 2:
							return Jungle;
						case 3:
							return Winter;
						case 4:
							return Desert;
						case 5:
							return Village;
						case 6:
							return Space;
						default:
							throw new System.ArgumentException("Uncorrect location!");
					}
				}

				public float[] TimeByMaps
				{
					get
					{
						return new[]
						{
							Candy,
							Jungle,
							Winter,
							Desert,
							Village,
							Space
						};
					}
				}

				public int MapsNumber
				{
					// This is always 6, the fixed length of the array built above. It does not use
					// reflection.
					get { return TimeByMaps.Count(); }
				}

				public void OnValidate()
				{
					// The range 0.01..1.99 keeps every map value above zero and below two.
					Candy = Mathf.Clamp(Candy, 0.01f, 1.99f);
					Jungle = Mathf.Clamp(Jungle, 0.01f, 1.99f);
					Winter = Mathf.Clamp(Winter, 0.01f, 1.99f);
					Desert = Mathf.Clamp(Desert, 0.01f, 1.99f);
					Village = Mathf.Clamp(Village, 0.01f, 1.99f);
					Space = Mathf.Clamp(Space, 0.01f, 1.99f);
				}
			}

			//Настройки времени карт;
			public TimeSettings Time;

			public void OnValidate()
			{
				Time.OnValidate();
			}
		}

		//Класс: настройки сложностей;
		[System.Serializable]
		public class DifficultiesSettings
		{
			//Класс: настройки времени для сложностей;
			[System.Serializable]
			public class TimeSettings
			{
				//Класс: настройки времени для сложности;
				[System.Serializable]
				public class DifficultyTimeSettings
				{
					//Коофициент множения базового времени поиска;
					public float TimeFactor;

					//Вычесленное время;
					[HideInInspector]
					public float ResultTime;

					public void OnValidate()
					{
						// Same 0.01..1.99 range as the map times, so a factor can never be zero.
						// ResultTime is hidden and is not clamped here.
						TimeFactor = Mathf.Clamp(TimeFactor, 0.01f, 1.99f);
					}
				}

				//Для 20-ти различных сложностей есть 20 различных переменных для времени;
				public DifficultyTimeSettings Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает пакет настроек по ID сложности;
				public DifficultyTimeSettings GetTimeByDifficulty(int difficultyNumber)
				{
					// Valid numbers are 1..20. DifficultiesNumber counts the public fields whose
					// names contain "Difficulty", so renaming or adding such a field changes this
					// bound.
					if (difficultyNumber < 1 || difficultyNumber > DifficultiesNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					// The name is built as "Difficulty" + number, so the twenty fields must keep
					// exactly that naming.
					return (DifficultyTimeSettings)GetType().GetField("Difficulty" + difficultyNumber).GetValue(this);
				}

				public DifficultyTimeSettings[] TimeByDifficulties
				{
					// Every field matched by name is cast to DifficultyTimeSettings. A matching
					// field of another type would make the cast throw.
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (DifficultyTimeSettings)n.GetValue(this)).ToArray(); }
				}

				public int DifficultiesNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public void OnValidate()
				{
					Difficulty1.OnValidate();
					Difficulty2.OnValidate();
					Difficulty3.OnValidate();
					Difficulty4.OnValidate();
					Difficulty5.OnValidate();
					Difficulty6.OnValidate();
					Difficulty7.OnValidate();
					Difficulty8.OnValidate();
					Difficulty9.OnValidate();
					Difficulty10.OnValidate();
					Difficulty11.OnValidate();
					Difficulty12.OnValidate();
					Difficulty13.OnValidate();
					Difficulty14.OnValidate();
					Difficulty15.OnValidate();
					Difficulty16.OnValidate();
					Difficulty17.OnValidate();
					Difficulty18.OnValidate();
					Difficulty19.OnValidate();
					Difficulty20.OnValidate();
				}
			}

			//Класс: настройки объектов для сложностей;
			[System.Serializable]
			public class ObjectsSettings
			{
				//Для 20-ти различных сложностей есть 20 различных переменных для объектов;
				public int Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает пакет настроек по ID сложности;
				public int GetSettingsByDifficulty(int difficultyNumber)
				{
					if (difficultyNumber < 1 || difficultyNumber > DifficultiesNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					return (int)GetType().GetField("Difficulty" + difficultyNumber).GetValue(this);
				}

				public int[] ObjectsByDifficulties
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (int)n.GetValue(this)).ToArray(); }
				}

				public int DifficultiesNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public virtual void OnValidate()
				{
					// Object counts per difficulty are 1..32, so every difficulty has at least
					// one.
					Difficulty1 = Mathf.Clamp(Difficulty1, 1, 32);
					Difficulty2 = Mathf.Clamp(Difficulty2, 1, 32);
					Difficulty3 = Mathf.Clamp(Difficulty3, 1, 32);
					Difficulty4 = Mathf.Clamp(Difficulty4, 1, 32);
					Difficulty5 = Mathf.Clamp(Difficulty5, 1, 32);
					Difficulty6 = Mathf.Clamp(Difficulty6, 1, 32);
					Difficulty7 = Mathf.Clamp(Difficulty7, 1, 32);
					Difficulty8 = Mathf.Clamp(Difficulty8, 1, 32);
					Difficulty9 = Mathf.Clamp(Difficulty9, 1, 32);
					Difficulty10 = Mathf.Clamp(Difficulty10, 1, 32);
					Difficulty11 = Mathf.Clamp(Difficulty11, 1, 32);
					Difficulty12 = Mathf.Clamp(Difficulty12, 1, 32);
					Difficulty13 = Mathf.Clamp(Difficulty13, 1, 32);
					Difficulty14 = Mathf.Clamp(Difficulty14, 1, 32);
					Difficulty15 = Mathf.Clamp(Difficulty15, 1, 32);
					Difficulty16 = Mathf.Clamp(Difficulty16, 1, 32);
					Difficulty17 = Mathf.Clamp(Difficulty17, 1, 32);
					Difficulty18 = Mathf.Clamp(Difficulty18, 1, 32);
					Difficulty19 = Mathf.Clamp(Difficulty19, 1, 32);
					Difficulty20 = Mathf.Clamp(Difficulty20, 1, 32);
				}
			}

			//Класс: настройки мусора и денег для сложностей;
			[System.Serializable]
			public class TrashAndCoinsSettings : ObjectsSettings
			{
				public override void OnValidate()
				{
					// This override replaces the base 1..32 range entirely and does not call base.
					// Trash and coin counts may therefore be 0 and go up to 200.
					Difficulty1 = Mathf.Clamp(Difficulty1, 0, 200);
					Difficulty2 = Mathf.Clamp(Difficulty2, 0, 200);
					Difficulty3 = Mathf.Clamp(Difficulty3, 0, 200);
					Difficulty4 = Mathf.Clamp(Difficulty4, 0, 200);
					Difficulty5 = Mathf.Clamp(Difficulty5, 0, 200);
					Difficulty6 = Mathf.Clamp(Difficulty6, 0, 200);
					Difficulty7 = Mathf.Clamp(Difficulty7, 0, 200);
					Difficulty8 = Mathf.Clamp(Difficulty8, 0, 200);
					Difficulty9 = Mathf.Clamp(Difficulty9, 0, 200);
					Difficulty10 = Mathf.Clamp(Difficulty10, 0, 200);
					Difficulty11 = Mathf.Clamp(Difficulty11, 0, 200);
					Difficulty12 = Mathf.Clamp(Difficulty12, 0, 200);
					Difficulty13 = Mathf.Clamp(Difficulty13, 0, 200);
					Difficulty14 = Mathf.Clamp(Difficulty14, 0, 200);
					Difficulty15 = Mathf.Clamp(Difficulty15, 0, 200);
					Difficulty16 = Mathf.Clamp(Difficulty16, 0, 200);
					Difficulty17 = Mathf.Clamp(Difficulty17, 0, 200);
					Difficulty18 = Mathf.Clamp(Difficulty18, 0, 200);
					Difficulty19 = Mathf.Clamp(Difficulty19, 0, 200);
					Difficulty20 = Mathf.Clamp(Difficulty20, 0, 200);
				}
			}

			//Класс: настройки кристалликов для сложностей;
			[System.Serializable]
			public class CrystalsSettings
			{
				//Класс: настройки кристалликов для сложности;
				[System.Serializable]
				public class CrystalsDifficultySettings
				{
					//Максимальное колличество кристаллов на экране;
					public int MaxCrystals;

					//Шанс выпадения кристалликов;
					public int Chance;

					//Дополнительный шанс за каждый подбор сокровища;
					public int ChancePerObject;

					public void OnValidate()
					{
						// MaxCrystals shares the 0..32 ceiling of the object counts. Chance and
						// ChancePerObject are each bounded to 0..100.
						MaxCrystals = Mathf.Clamp(MaxCrystals, 0, 32);
						Chance = Mathf.Clamp(Chance, 0, 100);
						ChancePerObject = Mathf.Clamp(ChancePerObject, 0, 100);
					}
				}

				//Для 20-ти различных сложностей есть 20 различных переменных для кристалликов;
				public CrystalsDifficultySettings Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает пакет настроек по ID сложности;
				public CrystalsDifficultySettings GetSettingsByDifficulty(int difficultyNumber)
				{
					// The bound comes from SettingsNumber, which also counts the "Difficulty"
					// fields, so valid numbers are 1..20.
					if (difficultyNumber < 1 || difficultyNumber > SettingsNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					return (CrystalsDifficultySettings)GetType().GetField("Difficulty" + difficultyNumber).GetValue(this);
				}

				public CrystalsDifficultySettings[] SettingsByDifficulties
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (CrystalsDifficultySettings)n.GetValue(this)).ToArray(); }
				}

				public int SettingsNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public void OnValidate()
				{
					Difficulty1.OnValidate();
					Difficulty2.OnValidate();
					Difficulty3.OnValidate();
					Difficulty4.OnValidate();
					Difficulty5.OnValidate();
					Difficulty6.OnValidate();
					Difficulty7.OnValidate();
					Difficulty8.OnValidate();
					Difficulty9.OnValidate();
					Difficulty10.OnValidate();
					Difficulty11.OnValidate();
					Difficulty12.OnValidate();
					Difficulty13.OnValidate();
					Difficulty14.OnValidate();
					Difficulty15.OnValidate();
					Difficulty16.OnValidate();
					Difficulty17.OnValidate();
					Difficulty18.OnValidate();
					Difficulty19.OnValidate();
					Difficulty20.OnValidate();
				}
			}

			//Класс: настройки расстояния для сложностей;
			[System.Serializable]
			public class DistanceSettings
			{
				//Класс: настройки дистанции для сложности;
				[System.Serializable]
				public class DifficultyDistanceSettings
				{
					public int Min, Max;

					public void OnValidate()
					{
						// Min and Max are clamped separately to 1..1000. Nothing here keeps Min at
						// or below Max.
						Min = Mathf.Clamp(Min, 1, 1000);
						Max = Mathf.Clamp(Max, 1, 1000);
					}
				}

				//Для 20-ти различных сложностей есть 20 различных переменных для расстояния спавна;
				public DifficultyDistanceSettings Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает пакет настроек по ID сложности;
				public DifficultyDistanceSettings GetDistanceByDifficulty(int diffNumber)
				{
					// DifficultiesNumber counts the Difficulty fields. The valid range is
					// therefore 1..20, like the other difficulty tables.
					if (diffNumber < 1 || diffNumber > DifficultiesNumber)
					{
						throw new System.ArgumentException("Incorrect diff number!");
					}
					return (DifficultyDistanceSettings)GetType().GetField("Difficulty" + diffNumber).GetValue(this);
				}

				public DifficultyDistanceSettings[] DistanceByDiffs
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (DifficultyDistanceSettings)n.GetValue(this)).ToArray(); }
				}

				public int DifficultiesNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public void OnValidate()
				{
					Difficulty1.OnValidate();
					Difficulty2.OnValidate();
					Difficulty3.OnValidate();
					Difficulty4.OnValidate();
					Difficulty5.OnValidate();
					Difficulty6.OnValidate();
					Difficulty7.OnValidate();
					Difficulty8.OnValidate();
					Difficulty9.OnValidate();
					Difficulty10.OnValidate();
					Difficulty11.OnValidate();
					Difficulty12.OnValidate();
					Difficulty13.OnValidate();
					Difficulty14.OnValidate();
					Difficulty15.OnValidate();
					Difficulty16.OnValidate();
					Difficulty17.OnValidate();
					Difficulty18.OnValidate();
					Difficulty19.OnValidate();
					Difficulty20.OnValidate();
				}
			}

			//Настройки времени;
			public TimeSettings Time;

			//Настройки объектов;
			public ObjectsSettings Objects;

			//Настройки мусора;
			public TrashAndCoinsSettings Trash;

			//Настройки кристалликов;
			public CrystalsSettings Crystals;

			//Настройки награды (ракушки);
			public TrashAndCoinsSettings Coins;

			/// <summary>
			/// Only the arcade difficulties carry a per-difficulty distance table. The quest
			/// settings use SearchMinDist and SearchMaxDist instead.
			/// </summary>
			public DistanceSettings Distance;

			public void OnValidate()
			{
				Time.OnValidate();
				Objects.OnValidate();
				Trash.OnValidate();
				Crystals.OnValidate();
				Coins.OnValidate();
				Distance.OnValidate();
			}
		}

		//Настройки времени поиска для карты;
		public MapsSettings Maps;

		//Настройки для сложностей;
		public DifficultiesSettings Difficulties;
        //Коофициент чувствительности камеры;
        public float XSens, YSens;
        public void OnValidate()
		{
			CrystalsSpawnDelay = Mathf.Clamp(CrystalsSpawnDelay, 0, 100);
            // Camera sensitivities are 0..10 and cannot be negative.
            XSens = Mathf.Clamp(XSens, 0, 10);
            YSens = Mathf.Clamp(YSens, 0, 10);
			Maps.OnValidate();
			Difficulties.OnValidate();
		}
	}

	//Класс: настройки квестовом режиме;
	[System.Serializable]
	public class QuestSettings
	{
		public int CrystalsVisDist;
		public int CrystalsVisTimer;
		public float CrystalsSpawnDelay;
		//=================
		//Дистанция по которой объект считается подобранным;
		public int ObjectsPickDist;
		//Дистанция на которой будет появляться скарбниця
		public int SearchMaxDist;
		public int SearchMinDist;
		//=================

        //Класс: настройки карт;
        [System.Serializable]
		public class MapsSettings
		{
			//Класс: настройки времени карт;
			[System.Serializable]
			public class TimeSettings
			{
				public float Candy, Jungle, Winter, Desert, Village, Space;

				public float GetTimeByLocation(Locations location)
				{
					switch (location)
					{
						case Locations.World1:
							return Candy;
						case Locations.World2:
							return Jungle;
						case Locations.World3:
							return Winter;
						case Locations.World4:
							return Desert;
						case Locations.World5:
							return Village;
						case Locations.World6:
							return Space;
						default:
							throw new System.ArgumentException("Uncorrect location!");
					}
				}
				public float GetTimeByMap(int mapNumber)
				{
					switch (mapNumber)
					{
						case 1:
							return Candy;
						case 2:
							return Jungle;
						case 3:
							return Winter;
						case 4:
							return Desert;
						case 5:
							return Village;
						case 6:
							return Space;
						default:
							throw new System.ArgumentException("Uncorrect location!");
					}
				}
				public float[] TimeByMaps
				{
					get
					{
						return new[]
						{
							Candy,
							Jungle,
							Winter,
							Desert,
							Village,
							Space
						};
					}
				}
				public int MapsNumber
				{
					// Always 6, the length of the fixed array above.
					get { return TimeByMaps.Count(); }
				}

				public void OnValidate()
				{
					Candy = Mathf.Clamp(Candy, 0.01f, 1.99f);
					Jungle = Mathf.Clamp(Jungle, 0.01f, 1.99f);
					Winter = Mathf.Clamp(Winter, 0.01f, 1.99f);
					Desert = Mathf.Clamp(Desert, 0.01f, 1.99f);
					Village = Mathf.Clamp(Village, 0.01f, 1.99f);
					Space = Mathf.Clamp(Space, 0.01f, 1.99f);
				}
			}

			//Класс: настройки цен карт;
			[System.Serializable]
			public class CostSettings
			{
				public ObjectCost Candy, Jungle, Winter, Desert, Village, Space;

				/// <summary>
				/// Same World1..World6 mapping as the time lookup. Any other location throws.
				/// </summary>
				public ObjectCost GetCostByLocation(Locations location)
				{
					switch (location)
					{
						case Locations.World1:
							return Candy;
						case Locations.World2:
							return Jungle;
						case Locations.World3:
							return Winter;
						case Locations.World4:
							return Desert;
						case Locations.World5:
							return Village;
						case Locations.World6:
							return Space;
						default:
							throw new System.ArgumentException("Uncorrect location!");
					}
				}

				/// <summary>
				/// mapNumber is 1-based, from 1 (Candy) to 6 (Space). Anything else throws.
				/// </summary>
				public ObjectCost GetCostByMap(int mapNumber)
				{
					switch (mapNumber)
					{
						case 1:
							return Candy;
						case 2:
							return Jungle;
						case 3:
							return Winter;
						case 4:
							return Desert;
						case 5:
							return Village;
						case 6:
							return Space;
						default:
							throw new System.ArgumentException("Uncorrect location!");
					}
				}

				public ObjectCost[] CostByMaps
				{
					get
					{
						return new[]
						{
							Candy,
							Jungle,
							Winter,
							Desert,
							Village,
							Space
						};
					}
				}

				public int MapsNumber
				{
					// Always 6. The cost array has the same map order as the time array.
					get { return CostByMaps.Count(); }
				}

				public void OnValidate()
				{
					// Each map cost is validated by ObjectCost's own OnValidate.
					Candy.OnValidate();
					Jungle.OnValidate();
					Winter.OnValidate();
					Desert.OnValidate();
					Village.OnValidate();
					Space.OnValidate();
				}
			}

			//Настройки времени карт;
			public TimeSettings Time;

			//Настройки цен карт;
			public CostSettings Cost;

			public void OnValidate()
			{
				Time.OnValidate();
				Cost.OnValidate();
			}
		}

		//Класс: настройки сложностей;
		[System.Serializable]
		public class DifficultiesSettings
		{
			//Класс: настройки времени для сложностей;
			[System.Serializable]
			public class TimeSettings
			{
				//Класс: настройки времени для сложности;
				[System.Serializable]
				public class DifficultyTimeSettings
				{
					//Коофициент множения базового времени поиска;
					public float TimeFactor;

					//Вычесленное время;
					[HideInInspector]
					public float ResultTime;


					public void OnValidate()
					{
						TimeFactor = Mathf.Clamp(TimeFactor, 0.01f, 1.99f);
					}

				}

				//Для 20-ти различных сложностей есть 20 различных переменных для времени;
				public DifficultyTimeSettings Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает пакет настроек по ID сложности;
				public DifficultyTimeSettings GetTimeByDifficulty(int difficultyNumber)
				{
					// Same 1..20 rule as the arcade table. The bound is counted from fields named
					// with "Difficulty".
					if (difficultyNumber < 1 || difficultyNumber > DifficultiesNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					return (DifficultyTimeSettings)GetType().GetField("Difficulty" + difficultyNumber).GetValue(this);
				}

				public DifficultyTimeSettings[] TimeByDifficulties
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (DifficultyTimeSettings)n.GetValue(this)).ToArray(); }
				}

				public int DifficultiesNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public void OnValidate()
				{
					Difficulty1.OnValidate();
					Difficulty2.OnValidate();
					Difficulty3.OnValidate();
					Difficulty4.OnValidate();
					Difficulty5.OnValidate();
					Difficulty6.OnValidate();
					Difficulty7.OnValidate();
					Difficulty8.OnValidate();
					Difficulty9.OnValidate();
					Difficulty10.OnValidate();
					Difficulty11.OnValidate();
					Difficulty12.OnValidate();
					Difficulty13.OnValidate();
					Difficulty14.OnValidate();
					Difficulty15.OnValidate();
					Difficulty16.OnValidate();
					Difficulty17.OnValidate();
					Difficulty18.OnValidate();
					Difficulty19.OnValidate();
					Difficulty20.OnValidate();
				}
			}

			//Класс: настройки объектов для сложностей;
			[System.Serializable]
			public class ObjectsSettings
			{
				//Для 20-ти различных сложностей есть 20 различных переменных для объектов;
				public int Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает пакет настроек по ID сложности;
				public int GetSettingsByDifficulty(int difficultyNumber)
				{
					// Valid numbers are 1..20. A value outside that range throws rather than being
					// clamped.
					if (difficultyNumber < 1 || difficultyNumber > DifficultiesNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					return (int)GetType().GetField("Difficulty" + difficultyNumber).GetValue(this);
				}

				public int[] ObjectsByDifficulties
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (int)n.GetValue(this)).ToArray(); }
				}

				public int DifficultiesNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public virtual void OnValidate()
				{
					Difficulty1 = Mathf.Clamp(Difficulty1, 1, 32);
					Difficulty2 = Mathf.Clamp(Difficulty2, 1, 32);
					Difficulty3 = Mathf.Clamp(Difficulty3, 1, 32);
					Difficulty4 = Mathf.Clamp(Difficulty4, 1, 32);
					Difficulty5 = Mathf.Clamp(Difficulty5, 1, 32);
					Difficulty6 = Mathf.Clamp(Difficulty6, 1, 32);
					Difficulty7 = Mathf.Clamp(Difficulty7, 1, 32);
					Difficulty8 = Mathf.Clamp(Difficulty8, 1, 32);
					Difficulty9 = Mathf.Clamp(Difficulty9, 1, 32);
					Difficulty10 = Mathf.Clamp(Difficulty10, 1, 32);
					Difficulty11 = Mathf.Clamp(Difficulty11, 1, 32);
					Difficulty12 = Mathf.Clamp(Difficulty12, 1, 32);
					Difficulty13 = Mathf.Clamp(Difficulty13, 1, 32);
					Difficulty14 = Mathf.Clamp(Difficulty14, 1, 32);
					Difficulty15 = Mathf.Clamp(Difficulty15, 1, 32);
					Difficulty16 = Mathf.Clamp(Difficulty16, 1, 32);
					Difficulty17 = Mathf.Clamp(Difficulty17, 1, 32);
					Difficulty18 = Mathf.Clamp(Difficulty18, 1, 32);
					Difficulty19 = Mathf.Clamp(Difficulty19, 1, 32);
					Difficulty20 = Mathf.Clamp(Difficulty20, 1, 32);
				}
			}

			//Класс: настройки мусора и денег для сложностей;
			[System.Serializable]
			public class TrashAndCoinsSettings : ObjectsSettings
			{
				/// <summary>
				/// Like the arcade version, this drops the base 1..32 range, so zero counts are
				/// allowed here.
				/// </summary>
				public override void OnValidate()
				{
					Difficulty1 = Mathf.Clamp(Difficulty1, 0, 200);
					Difficulty2 = Mathf.Clamp(Difficulty2, 0, 200);
					Difficulty3 = Mathf.Clamp(Difficulty3, 0, 200);
					Difficulty4 = Mathf.Clamp(Difficulty4, 0, 200);
					Difficulty5 = Mathf.Clamp(Difficulty5, 0, 200);
					Difficulty6 = Mathf.Clamp(Difficulty6, 0, 200);
					Difficulty7 = Mathf.Clamp(Difficulty7, 0, 200);
					Difficulty8 = Mathf.Clamp(Difficulty8, 0, 200);
					Difficulty9 = Mathf.Clamp(Difficulty9, 0, 200);
					Difficulty10 = Mathf.Clamp(Difficulty10, 0, 200);
					Difficulty11 = Mathf.Clamp(Difficulty11, 0, 200);
					Difficulty12 = Mathf.Clamp(Difficulty12, 0, 200);
					Difficulty13 = Mathf.Clamp(Difficulty13, 0, 200);
					Difficulty14 = Mathf.Clamp(Difficulty14, 0, 200);
					Difficulty15 = Mathf.Clamp(Difficulty15, 0, 200);
					Difficulty16 = Mathf.Clamp(Difficulty16, 0, 200);
					Difficulty17 = Mathf.Clamp(Difficulty17, 0, 200);
					Difficulty18 = Mathf.Clamp(Difficulty18, 0, 200);
					Difficulty19 = Mathf.Clamp(Difficulty19, 0, 200);
					Difficulty20 = Mathf.Clamp(Difficulty20, 0, 200);
				}
			}

			//Класс: настройки кристалликов для сложностей;
			[System.Serializable]
			public class CrystalsSettings
			{
				//Класс: настройки кристалликов для сложности;
				[System.Serializable]
				public class CrystalsDifficultySettings
				{
					//Максимальное колличество кристаллов на экране;
					public int MaxCrystals;

					//Шанс выпадения кристалликов;
					public int Chance;

					//Дополнительный шанс за каждый подбор сокровища;
					public int ChancePerObject;

					public void OnValidate()
					{
						MaxCrystals = Mathf.Clamp(MaxCrystals, 0, 32);
						Chance = Mathf.Clamp(Chance, 0, 100);
						ChancePerObject = Mathf.Clamp(ChancePerObject, 0, 100);
					}
				}

				//Для 20-ти различных сложностей есть 20 различных переменных для кристалликов;
				public CrystalsDifficultySettings Difficulty1, Difficulty2, Difficulty3, Difficulty4, Difficulty5, Difficulty6, Difficulty7, Difficulty8, Difficulty9,
					Difficulty10, Difficulty11, Difficulty12, Difficulty13, Difficulty14, Difficulty15, Difficulty16, Difficulty17, Difficulty18,
					Difficulty19, Difficulty20;

				//Получает пакет настроек по ID сложности;
				public CrystalsDifficultySettings GetSettingsByDifficulty(int difficultyNumber)
				{
					// The bound comes from SettingsNumber, which counts the "Difficulty" fields.
					if (difficultyNumber < 1 || difficultyNumber > SettingsNumber)
					{
						throw new System.ArgumentException("Incorrect difficulty number!");
					}
					return (CrystalsDifficultySettings)GetType().GetField("Difficulty" + difficultyNumber).GetValue(this);
				}

				public CrystalsDifficultySettings[] SettingsByDifficulties
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Select(n => (CrystalsDifficultySettings)n.GetValue(this)).ToArray(); }
				}

				public int SettingsNumber
				{
					get { return GetType().GetFields().Where(f => f.Name.Contains("Difficulty")).Count(); }
				}

				public void OnValidate()
				{
					Difficulty1.OnValidate();
					Difficulty2.OnValidate();
					Difficulty3.OnValidate();
					Difficulty4.OnValidate();
					Difficulty5.OnValidate();
					Difficulty6.OnValidate();
					Difficulty7.OnValidate();
					Difficulty8.OnValidate();
					Difficulty9.OnValidate();
					Difficulty10.OnValidate();
					Difficulty11.OnValidate();
					Difficulty12.OnValidate();
					Difficulty13.OnValidate();
					Difficulty14.OnValidate();
					Difficulty15.OnValidate();
					Difficulty16.OnValidate();
					Difficulty17.OnValidate();
					Difficulty18.OnValidate();
					Difficulty19.OnValidate();
					Difficulty20.OnValidate();
				}
			}

			//Настройки времени;
			public TimeSettings Time;

			//Настройки объектов;
			public ObjectsSettings Objects;

			//Настройки мусора;
			public TrashAndCoinsSettings Trash;

			//Настройки кристалликов;
			public CrystalsSettings Crystals;

			//Настройки монет;
			public TrashAndCoinsSettings Coins;

			/// <summary>
			/// The quest difficulties have no Distance table, so there are five calls here against
			/// six on the arcade side.
			/// </summary>
			public void OnValidate()
			{
				Time.OnValidate();
				Objects.OnValidate();
				Trash.OnValidate();
				Crystals.OnValidate();
				Coins.OnValidate();
			}
		}

		//Настройки времени поиска для карты;
		public MapsSettings Maps;

		//Настройки для сложностей;
		public DifficultiesSettings Difficulties;

		public void OnValidate()
		{
			// The quest mode clamps its crystal visibility distance (1..200), timer (0..10) and
			// spawn delay (0..100). The arcade OnValidate clamps only the spawn delay among these.
			CrystalsVisDist = Mathf.Clamp(CrystalsVisDist, 1, 200);
			CrystalsVisTimer = Mathf.Clamp(CrystalsVisTimer, 0, 10);
			CrystalsSpawnDelay = Mathf.Clamp(CrystalsSpawnDelay, 0, 100);
			ObjectsPickDist = Mathf.Clamp(ObjectsPickDist, 1, 200);
			// Search distances are each 1..2000 and clamped separately, so Min is not held below
			// Max.
			SearchMaxDist = Mathf.Clamp(SearchMaxDist, 1, 2000);
			SearchMinDist = Mathf.Clamp(SearchMinDist, 1, 2000);
			Maps.OnValidate();
			Difficulties.OnValidate();
		}
	}

	//Класс: настройки режима "пещера";
	[System.Serializable]
	public class CaveSettings
	{
		//Класс: настройки цен пещеры;
		[System.Serializable]
		public class CostSettings
		{
			//Настройки цен для еды;
			public ObjectCost Food;

			//Настройки цен для логов;
			public ObjectCost Lair;

			//Настройки цен для части пола из лабиринта;
			public ObjectCost Circle;

			//Настройки цен для бассейна;
			public ObjectCost Pool;

			//Настройки цен для корней;
			public ObjectCost Roots;

			//Настройки цен для паучьей сетки;
			public ObjectCost Spiders;

			//Настройки цен для кристаллов;
			public ObjectCost Crystals;

			//Настройки цен для грибов;
			public ObjectCost Mushrooms;

			//Настройки цен для поросли;
			public ObjectCost Vegetation;

			//Настройки цен для старого дерева;
			public ObjectCost Tree;

			//Настройки цен для летучих мышей;
			public ObjectCost Bats;

			//Настройки цен для бабочек;
			public ObjectCost Butterflies;

			//Настройки цен для рыбок;
			public ObjectCost Fishes;

			//Настройки цен для светлячков;
			public ObjectCost Fireflies;

			/// <summary>
			/// Every cave price goes through ObjectCost's own validation. A new cost field needs
			/// its own call here.
			/// </summary>
			public void OnValidate()
			{
				Food.OnValidate();
				Lair.OnValidate();
				Circle.OnValidate();
				Pool.OnValidate();
				Roots.OnValidate();
				Spiders.OnValidate();
				Crystals.OnValidate();
				Mushrooms.OnValidate();
				Vegetation.OnValidate();
				Tree.OnValidate();
				Bats.OnValidate();
				Butterflies.OnValidate();
				Fishes.OnValidate();
				Fireflies.OnValidate();
			}
		}

		//Цены для разных вещей;
		public CostSettings Cost;

		public void OnValidate()
		{
			// Cost is the only section of the cave settings that gets validated.
			Cost.OnValidate();
		}
	}

	//Класс: настройки рулетки;
	[System.Serializable]
	public class RouletteSettings
	{
		//The amount of void elements that must be filled
		public int EmptyElementsCount;
		
		[Header("Speed settings")]
		//Roulette min speed
		public float MinSpeed;
		
		//Roulette max speed (after acceleration)
		public float MaxSpeed;
		
		//Time on which we reach the maximum speed
		public float StartAccelerationTime;
		
		//Time on which we reach the minimum speed
		[HideInInspector] public float DecelerationTime;

		//The scroll count for idle animation when we finish animation and wait for repeat
		public int IdleScrollsCount;

		[Space(10)]
		[Header("Size settings")]
		//Visible elements count
		public int VisibleElementsCount;
		
		//Radius multiplier from roulette height to roulette radius
		public float RouletteRadiusMultiplier;
		
		//Element size in pixels
		public Vector2 ElementSize;
		
		//The scale that item will have when it's at the visible border
		[MinMaxRange(0.0f, 1.0f)]
		public MinMaxRange ScaleChanging;

		/// <summary>
		/// RelativeShowHideValue is limited to 0..1 only by its Range attribute in the inspector.
		/// OnValidate below leaves it unclamped.
		/// </summary>
		[Header("Elements alpha")]
		[Space(10)]
		//Relative is shown and hide alpha value (Ex: set to 0 to show and hide 100% of all elements)
		[Range(0, 1)]
		public float RelativeShowHideValue;
		
		//Show and hide animation time
		public float AnimationTime;

		//Проверка правильности данных;
		public void OnValidate()
		{
			// Same 0..25 ceiling as VisibleElementsCount.
			EmptyElementsCount = Mathf.Clamp(EmptyElementsCount, 0, 25);
			
			MaxSpeed = Mathf.Clamp(MaxSpeed, 0.0f, 500.0f);
			// MaxSpeed must be clamped first because it is the upper bound for MinSpeed. For
			// example, MaxSpeed 600 and MinSpeed 550 become 500 and 500. Swapping the two lines
			// would clamp MinSpeed against the unclamped 600, and MinSpeed would stay at 550.
			MinSpeed = Mathf.Clamp(MinSpeed, 0.0f, MaxSpeed);
			
			StartAccelerationTime = Mathf.Clamp(StartAccelerationTime, 0.0f, 25.0f);
			
			VisibleElementsCount = Mathf.Clamp(VisibleElementsCount, 1, 25);
			// Forces an odd count, so the same number of elements sit on each side of a middle
			// one. For example, 24 becomes 23, 25 stays 25 and 2 becomes 1. The clamp floor of 1
			// is odd, so the result never drops to 0.
			VisibleElementsCount = VisibleElementsCount % 2 == 0 ? VisibleElementsCount - 1 : VisibleElementsCount;
			
			RouletteRadiusMultiplier = Mathf.Clamp(RouletteRadiusMultiplier, 0.0f, 5.0f);
			
			// Each component of the size is clamped to 0..1000 on its own.
			ElementSize = new Vector2(Mathf.Clamp(ElementSize.x, 0.0f, 1000.0f), Mathf.Clamp(ElementSize.y, 0.0f, 1000.0f));

			AnimationTime = Mathf.Clamp(AnimationTime, 0.0f, 10.0f);

			IdleScrollsCount = Mathf.Clamp(IdleScrollsCount, 0, 10);

			// DecelerationTime is hidden in the inspector but still clamped to the same 0..25
			// range as StartAccelerationTime. A value written by other code is bounded the next
			// time validation runs.
			DecelerationTime = Mathf.Clamp(DecelerationTime, 0.0f, 25.0f);
		}
	}
	#endregion

	#region Static Methods

	//Сбрасывает all файла настроек до значений из папки Init;
	public static void StaticResetToDefault()
	{
		//Находим скрипт ConfigModel, который загружает всю информацию из JSON файла;
		var model = FindObjectOfType<ConfigModel>();

		//Если скрипт найден, вызываем метод разбора JSON файла по умолчанию;
		if (model != null)
		{
			// FindObjectOfType only finds active objects in loaded scenes. If there is no
			// ConfigModel, the method only logs an error and reloads nothing.
			model.DeserializeFromJson();
		}
		else
		{
			Debug.LogError("Please, switch scene to _entry!");
		}
	}

	//Устанавливает текущие настройки всех файлов конфигурации как новые значения по умолчанию;
	public static void StaticApplyNewDefault()
	{
		//Находим скрипт ConfigModel, которые загружает всю информацию из JSON файла;
		var model = FindObjectOfType<ConfigModel>();

		//Если скрипт найден, вызываем метод записи всего готового в JSON файл в папке Init;
		if (model != null)
		{
			// This has the same scene requirement as the reset above. Without an active
			// ConfigModel, nothing is written.
			model.SerializeToJson();
		}
		else
		{
			Debug.LogError("Please, switch scene to _entry!");
		}
	}

	//Статический метод сброса PlayerPrefs;
	public static void ResetGame()
	{
		// Deletes every PlayerPrefs key the game has stored, not only the keys tied to this asset.
		// The deletion cannot be undone from here.
		PlayerPrefs.DeleteAll();
	}

	//Функция получения чисел из строки;
	public static int FindNumberInString(string original)
	{
		// Every run of non-digits is removed and the remaining digits are parsed as one number.
		// For example, "Skin2_v10" gives "210", which gives 210. A minus sign is stripped too, so
		// the result is never negative. A string with no digits leaves an empty string, and
		// Convert.ToInt32 throws FormatException. Digits worth more than int.MaxValue throw
		// OverflowException. A null argument makes Regex.Replace throw ArgumentNullException.
		return System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(original, "[^\\d]+", string.Empty));
	}

	#endregion

	//Проверка правильности данных;
	private void OnValidate()
	{
		// Unity calls this private OnValidate on the asset in the editor when it loads or when an
		// inspector value changes. The nested settings classes are plain serializable classes, so
		// Unity never calls their OnValidate itself. Each one runs only because this chain reaches
		// it. A new section, or a new nested field, stays unclamped until it is wired into the
		// matching OnValidate.
		General.OnValidate();
		Objects.OnValidate();
		Buffs.OnValidate();
		Dragons.OnValidate();
		Arcade.OnValidate();
		Quest.OnValidate();
		Cave.OnValidate();
        Roulette.OnValidate();
	}
}
