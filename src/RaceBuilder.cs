/*
 * Builds an endless track from pooled parts, keeping a short linked chain of parts plus the
 * obstacles and collectibles placed on them. Start resets state, puts the first part from
 * blockPools[0] at the origin and appends one more. Each MoveToNextPart call advances the current
 * part, returns the oldest part with its obstacles and distant collectibles to their pools,
 * publishes the new current part to CurrentPartDescription and appends one part. Each appended
 * part is a weighted random pick among the extensions listed for the previous part, unless
 * overrideNextBlock forces the next starting part, and GenerateObstaclesAndBonuses then fills it.
 * Translate shifts every live object by one offset, and Reset returns everything to the pools and
 * runs Start again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceBuilder : MonoBehaviour {

	/// <summary>
	/// One candidate successor pool and its relative weight in the draw in GenerateNewBlocks;
	/// weights are summed, so they need not total 100.
	/// </summary>
	[System.Serializable]
	public class ExtensionInfo {
		public ObjectsPool extensionPool;
		public int extensionProbability;
	}

	/// <summary>
	/// Extensions for one kind of part; the array of these is indexed by the position a pool has in
	/// blockPools.
	/// </summary>
	[System.Serializable]
	private class ExtensionsInfo {
		public ExtensionInfo[] extensionsInfo;
	}
	/// <summary>
	/// blockInex is the part's pool position in blockPools and selects its row in extensionsInfo;
	/// parentPool lets the part be returned.
	/// </summary>
	public class RaceBlock {
		public ObjectsPool parentPool;
		public GameObject go;
		public Transform transform;
		public RacePartDescription description;
		public int blockInex;
	}
	/// <summary>
	/// Number of obstacle rows on a straight part, placed at 1/3, 2/3 and the end point.
	/// </summary>
	private float numBlocksOnPart = 3f;
	[System.Serializable]
	public class PooledObject {
		public GameObject gameObject;
		public ObjectsPool pool;
		public RaceBlock parentRaceBlock;
	}

	/// <summary>
	/// When set, candidate extensions whose exit would face back along world -Z are left out of the
	/// draw.
	/// </summary>
	[SerializeField] private bool swCheckDirecton = false;
	[SerializeField] private ObjectsPool[] blockPools;
	[SerializeField] private ExtensionsInfo[] extensionsInfo;

	[SerializeField] private ObjectsPool[] startingBlockPools;
	public int startingBlocksCount;

	[SerializeField] GameObject triggerZone;


	[SerializeField] ObjectsPool coinsPool;
	[SerializeField] ObjectsPool coins50Pool;
	[SerializeField] ObjectsPool shieldsPool;
	[SerializeField] ObjectsPool invincibilityPool;
	[SerializeField] ObjectsPool magnetsPool;
	[SerializeField] ObjectsPool weaponsPool;
	[SerializeField] ObjectsPool slowmoPool;
	[SerializeField] ObjectsPool doubleMultPool;
	[SerializeField] ObjectsPool singleBlocksPool;
	[SerializeField] ObjectsPool doubleBlocksPool;
	[SerializeField] ObjectsPool bombsPool;
	[SerializeField] ObjectsPool gatesPool;
	[SerializeField] ObjectsPool trampPool;
	[SerializeField] ObjectsPool boostZonesPool;
	[SerializeField] ObjectsPool lifeZonesPool;


	public float currentMaxForwardSpeed = 0f;

	MissileLaunchersManager missileLM;

	private float maxBonusDistance = 100f;
	public bool overrideNextBlock = false;
	/// <summary>
	/// Index into startingBlockPools of the last forced part; it raises missile and bomb chances,
	/// and at the last index it turns off obstacles and switches the collectible table.
	/// </summary>
	int currentBlockType = 0;

	[SerializeField] private float bonusDistance = 10f;
	[SerializeField] private LayerMask mask;
	private CharacterControl ccs;

	private float lastBonusXPos;
	private int bonusLine;

	/// <summary>
	/// Coins placed since the last special collectible; once it exceeds minNormalBonuses,
	/// placements start rolling for specials.
	/// </summary>
	private int normalBonusCounter = 0;
	public int minNormalBonuses = 30;

	private int currentLevel = 1;

	private LinkedList<PooledObject> obstacles;
	private LinkedList<PooledObject> bonuses;
	private LinkedList<RaceBlock> race;
	private LinkedListNode<RaceBlock> currentPart;
	/// <summary>
	/// Maps each pool in blockPools to its index; GetRaceBlock needs every pool it receives,
	/// starting pools included, to be a key here.
	/// </summary>
	private Dictionary<ObjectsPool, int> objPoolToInd;

	void Awake() {
		startingBlocksCount = startingBlockPools.Length;
	}

	void Start () {
		missileLM = (MissileLaunchersManager)FindObjectOfType(typeof(MissileLaunchersManager));
		minNormalBonuses = 50;
		ccs = (CharacterControl)FindObjectOfType(typeof(CharacterControl));
		normalBonusCounter = 0;
		lastBonusXPos = 0f;
		bonusLine = 0;
		obstacles = new LinkedList<PooledObject>();
		bonuses = new LinkedList<PooledObject>();
		// A pool listed twice in blockPools makes Dictionary.Add throw, so each entry must be
		// distinct.
		objPoolToInd = new Dictionary<ObjectsPool, int>();
		int k = 0;
		foreach (ObjectsPool pool in blockPools) {
			objPoolToInd.Add(pool, k);
			k++;
		}
		race = new LinkedList<RaceBlock>();

		RaceBlock nStartBlock = GetRaceBlock(blockPools[0]);
		nStartBlock.transform.position = Vector3.zero;
		nStartBlock.transform.rotation = Quaternion.identity;
		// The first part sits at the origin with identity rotation, so its endpoint positions are
		// published as they are.
		CurrentPartDescription.SetDescript(nStartBlock.description.isCircular, nStartBlock.description.startPointTr.position, nStartBlock.description.endPointTr.position, Quaternion.identity);

		race.AddLast(nStartBlock);

		currentPart = race.First;

		// Leaves two parts in the chain; MoveToNextPart relies on currentPart being the first node
		// on its first call.
		GenerateNewBlocks(1);
	}

	/// <summary>
	/// Appends parts after the chain's tail, each placed at the previous part's end point and
	/// rotated by that part's turn (euler) applied to its rotation.
	/// </summary>
	void GenerateNewBlocks (int quantity) {
		LinkedListNode<RaceBlock> last = race.Last;
		for (int i = 0; i < quantity; i++) {
			RaceBlock nBlock;
			if (overrideNextBlock) {
				nBlock = new RaceBlock();
				// Cycles to the next starting pool, wrapping past the end, and raises the level; a
				// forced part gets no obstacles or collectibles.
				currentBlockType = (currentBlockType + 1) % startingBlockPools.Length;
				currentLevel++;
				nBlock = GetRaceBlock(startingBlockPools[currentBlockType]);

				nBlock.transform.position = last.Value.description.endPointTr.position;
				nBlock.transform.rotation = Quaternion.Euler(last.Value.description.euler) * last.Value.transform.rotation;

				// The trigger zone is moved to the forced part's entry and switched on.
				triggerZone.transform.position = nBlock.transform.position;
				triggerZone.transform.rotation = nBlock.transform.rotation;
				triggerZone.SetActive(true);

				race.AddLast(nBlock);
				overrideNextBlock = false;
			} else {
				nBlock = new RaceBlock();
				List<int> exts = new List<int>();
				List<int> probs = new List<int>();
				int seqSum = 0;
				for (int j = 0; j < extensionsInfo[last.Value.blockInex].extensionsInfo.Length; j++) {
					if (swCheckDirecton == true) {
						// Predicts the heading after the candidate's own turn: the candidate
						// prefab's euler, then the new part's rotation. Candidates whose forward z
						// is at or below -0.1 are skipped.
						if ((Quaternion.Euler(blockPools[objPoolToInd[extensionsInfo[last.Value.blockInex].extensionsInfo[j].extensionPool]].Prefab(0).GetComponent<RacePartDescription>().euler) * Quaternion.Euler(last.Value.go.GetComponent<RacePartDescription>().euler) * last.Value.transform.rotation * Vector3.forward).z <= -0.1f) {
							continue;
						}  
					}
					exts.Add(objPoolToInd[extensionsInfo[last.Value.blockInex].extensionsInfo[j].extensionPool]);
					// probs holds running weight totals, so the draw needs at least one candidate
					// with a positive weight. With weights 3 and 1, probs is [3, 4]; k in 0..3
					// picks the first for 0-2 and the second for 3.
					seqSum += extensionsInfo[last.Value.blockInex].extensionsInfo[j].extensionProbability;
					probs.Add(seqSum);
				}
				int k = Random.Range(0, seqSum);
				int z = 0;
				while (k >= probs[z]) z++;
				z = exts[z];
				nBlock = GetRaceBlock(blockPools[z]);

				nBlock.transform.position = last.Value.description.endPointTr.position;
				nBlock.transform.rotation = Quaternion.Euler(last.Value.description.euler) * last.Value.transform.rotation;
				race.AddLast(nBlock);
				GenerateObstaclesAndBonuses(nBlock);
				// Moves the tail reference to the part just added so the next iteration chains
				// onto it.
				last = last.Next;
			}

		}
	}

	/// <summary>
	/// Places obstacle rows and a trail of collectibles along one part, spacing collectibles
	/// bonusDistance apart along the path from 10 units after the start to 10 before the end.
	/// </summary>
	void GenerateObstaclesAndBonuses (RaceBlock block) {
		Vector3 startPos = block.description.startPointTr.position;
		Vector3 endPos = block.description.endPointTr.position;
		int bonusZ = Random.Range(0, 3);

		float betweenPointsDist = 1f;
		float bonusPosR = 1f;
		Vector3 bonusPosCentr = Vector3.zero;

		if (block.description.isCircular == false) {
			betweenPointsDist = (block.description.startPointTr.position - block.description.endPointTr.position).magnitude;
		} else {
			// Treats a curved part as a circular arc: the radius is chord / (2·sin(θ/2)) with θ =
			// euler.y. A 90° turn of radius 20 has chord 28.28 and arc length π/2·20 ≈ 31.4. A
			// negative θ gives a negative radius, which is why Abs is used later.
			bonusPosR = (block.description.startPointTr.position - block.description.endPointTr.position).magnitude / (2f * Mathf.Sin(block.description.euler.y / 2f / 180f * Mathf.PI));
			betweenPointsDist = block.description.euler.y * Mathf.PI / 180f * bonusPosR;
			// The centre lies cos(θ/2)·R from the chord midpoint along the horizontal
			// perpendicular to the chord.
			bonusPosCentr = 0.5f * block.description.startPointTr.position + 0.5f * block.description.endPointTr.position + Mathf.Cos(block.description.euler.y / 2f / 180f * Mathf.PI) * bonusPosR * new Vector3(endPos.z - startPos.z, 0f, startPos.x - endPos.x).normalized;
		}


		if (block.description.isCircular) {

			float pos = 10f;
			float optPrevY = -100f;
			float optPrevPrevY = 0f;
			bool initPrevat = false;
			// Lane choice of -1, 0 or +1, giving a 5-unit offset from the path.
			int halfRandom = Random.Range(-1, 2);
			while (pos < betweenPointsDist - 10f) {
				// Rotates the start direction about the centre by the fraction pos/arc of the
				// part's turn, then lifts the point 100 units up so the downward ray finds the
				// surface; the collectible goes 2 units out along the hit normal.
				Vector3 nextGenPoint = Quaternion.Euler(pos / betweenPointsDist * block.description.euler) * ((Mathf.Abs(bonusPosR) + halfRandom * 5f) * (startPos - bonusPosCentr).normalized) + bonusPosCentr + 100f * Vector3.up;
				RaycastHit rh;
				Physics.Raycast(nextGenPoint, -Vector3.up, out rh, 1000f, mask); 
				if (!initPrevat) {
					nextGenPoint = rh.point + rh.normal * 2f;
					initPrevat = true;
					optPrevY = nextGenPoint.y;
				} else {
					nextGenPoint = rh.point + rh.normal * 2f;
					// Stops heights from bending down faster than a free-fall arc: y is raised to
					// at least previous y plus previous rise minus g·t², with t = bonusDistance /
					// currentMaxForwardSpeed. With g 9.81, spacing 10 and speed 50, the allowance
					// is 0.39. At speed 0 the float division gives infinity and no point is
					// raised.
					if (nextGenPoint.y < optPrevY + optPrevPrevY - Physics.gravity.magnitude * (bonusDistance * bonusDistance) / (currentMaxForwardSpeed * currentMaxForwardSpeed)) {
						nextGenPoint = new Vector3(nextGenPoint.x, optPrevY + optPrevPrevY - Physics.gravity.magnitude * (bonusDistance * bonusDistance) / (currentMaxForwardSpeed * currentMaxForwardSpeed), nextGenPoint.z);
					}
					optPrevPrevY = nextGenPoint.y - optPrevY;
					optPrevY = nextGenPoint.y;
				}
				Quaternion addRotForBonuses = Quaternion.LookRotation(new Vector3(nextGenPoint.z - bonusPosCentr.z, 0f, bonusPosCentr.x - nextGenPoint.x) * bonusPosR, Vector3.up);
				PutCollectible(block, nextGenPoint, addRotForBonuses);
				pos += bonusDistance;
			}
		} else {
			// The last starting part type gets no obstacles on straight parts.
			if (currentBlockType != startingBlockPools.Length - 1) {
				for (int i = 1; i <= numBlocksOnPart; i++) {
					// With chance 1/4 a row is a gate or a missile launcher pair instead of lane
					// blocks.
					int r = Random.Range(0, 4);
					if (r == 0) {
						Vector3 objPos = startPos + i * 1.0f / numBlocksOnPart * (endPos - startPos);
						Quaternion addRot = Quaternion.LookRotation(endPos - startPos, Vector3.up);
						// Launchers appear with chance currentBlockType/20 and go 13 units to
						// either side, facing inward.
						if (Random.Range(0, 20) < currentBlockType) {
							missileLM.SpawnMissileLauncher(objPos + addRot * new Vector3(13f, 2f, 0f), addRot);
							missileLM.SpawnMissileLauncher(objPos + addRot * new Vector3(-13f, 2f, 0f), Quaternion.Euler(0f, 180f, 0f) * addRot);
						} else {
							PooledObject nObjGate = GetPooledObject(gatesPool, block, objPos, addRot);
							float col1Pos = Random.Range(0f, 0.7f);
							float col2Pos = Random.Range(0f, 0.7f);
							nObjGate.gameObject.GetComponent<GateObstacle>().SetDoorsPositions(col1Pos, col2Pos);
							obstacles.AddLast(nObjGate);
						}
					} else {
						int[] posExists = new int[3];
						// Obstacle count per row is drawn with an exclusive upper bound: at level
						// 1 it is 1 or 2, at level 10 it is 2 to 4, and from level 15 the bound
						// caps at 6, so at most 5.
						int difficultyLevel = Random.Range(currentLevel < 5 ? 1 : 2, Mathf.Clamp(3 + Mathf.FloorToInt(currentLevel / 5f), 3, 6));
						for (int k = 0; k < difficultyLevel; k++) {
							posExists[Random.Range(0, 3)] += 1;
						}
						// Caps each lane at 2 by pushing the excess to the next lane. Four passes
						// let the third lane spill into the first: [0,0,5] becomes [3,0,2] and
						// then [2,1,2].
						for (int k = 0; k < 4; k++) {
							while (posExists[k % 3] > 2) {
								posExists[k % 3] -= 1;
								posExists[(k + 1) % 3] += 1;
							}
						}
						for (int j = 0; j < 3; j++) {
							// Row i sits i/3 of the way along the part; lane j is offset 5·(j-1)
							// sideways, giving -5, 0 and +5.
							Vector3 objPos = startPos + i * 1.0f / numBlocksOnPart * (endPos - startPos) + Quaternion.LookRotation(endPos - startPos, Vector3.up) * (5 * (j - 1.0f) * Vector3.right);
							Quaternion addRot = Quaternion.LookRotation(endPos - startPos, Vector3.up);
							if (posExists[j] == 1) {
								// With chance 1/4, and only on the first two rows, a tramp, boost
								// zone or life zone replaces the block.
								if (Random.Range(0, 4) == 0 && i < 3) {
									switch (Random.Range(0, 3)) {
									case 0:
										obstacles.AddLast(GetPooledObject(trampPool, block, objPos, addRot));
										break;
									case 1:
										obstacles.AddLast(GetPooledObject(boostZonesPool, block, objPos, addRot));
										break;
									default:
										obstacles.AddLast(GetPooledObject(lifeZonesPool, block, objPos, addRot));
										break;
									}
								} else {
									obstacles.AddLast(GetPooledObject(singleBlocksPool, block, objPos, addRot));
								}
							} else if (posExists[j] == 2) {
								if (Random.Range(0, 4) == 0 && i < 3) {
									switch (Random.Range(0, 3)) {
									case 0:
										obstacles.AddLast(GetPooledObject(trampPool, block, objPos, addRot));
										break;
									case 1:
										obstacles.AddLast(GetPooledObject(boostZonesPool, block, objPos, addRot));
										break;
									default:
										obstacles.AddLast(GetPooledObject(lifeZonesPool, block, objPos, addRot));
										break;
									}
								} else if (Random.Range(0, 20) < currentBlockType) {
									obstacles.AddLast(GetPooledObject(bombsPool, block, objPos, addRot));
								} else {
									obstacles.AddLast(GetPooledObject(doubleBlocksPool, block, objPos, addRot));
								}
							}
						}
					}
				}
			}

			float pos = 10f;
			float optPrevY = -100f;
			float optPrevPrevY = 0f;
			bool initPrevat = false;
			int halfRandom = Random.Range(-1, 2);
			while (pos < betweenPointsDist - 10f) {
				// Collectibles keep 9 units clear of the rows at 1/3 and 2/3: the walk jumps 10
				// past the row, picks a new lane and restarts height tracking so the clamp does
				// not link heights across the gap.
				if (Mathf.Abs(pos - betweenPointsDist / 3f) < 9f) {
					pos = betweenPointsDist / 3f + 10f;
					halfRandom = Random.Range(-1, 2);
					initPrevat = false;
					optPrevPrevY = 0f;
				}
				if (Mathf.Abs(pos - 2f / 3f * betweenPointsDist) < 9f) {
					pos = 2f / 3f * betweenPointsDist + 10f;
					halfRandom = Random.Range(-1, 2);
					initPrevat = false;
					optPrevPrevY = 0f;
				}
				Vector3 nextGenPoint = startPos + pos / betweenPointsDist * (endPos - startPos) + Quaternion.LookRotation(endPos - startPos, Vector3.up) * (5 * halfRandom * Vector3.right) + 100f * Vector3.up;
				RaycastHit rh;
				Physics.Raycast(nextGenPoint, -Vector3.up, out rh, 1000f, mask);
				if (!initPrevat) {
					nextGenPoint = rh.point + rh.normal * 2f;
					initPrevat = true;
					optPrevY = nextGenPoint.y;
				} else {
					nextGenPoint = rh.point + rh.normal * 2f;
					if (nextGenPoint.y < optPrevY + optPrevPrevY - Physics.gravity.magnitude * (bonusDistance * bonusDistance) / (currentMaxForwardSpeed * currentMaxForwardSpeed)) {
						nextGenPoint = new Vector3(nextGenPoint.x, optPrevY + optPrevPrevY - Physics.gravity.magnitude * (bonusDistance * bonusDistance) / (currentMaxForwardSpeed * currentMaxForwardSpeed), nextGenPoint.z);
					}
					optPrevPrevY = nextGenPoint.y - optPrevY;
					optPrevY = nextGenPoint.y;
				}
				Quaternion addRotForBonuses = Quaternion.LookRotation(endPos - startPos, Vector3.up);
				PutCollectible(block, nextGenPoint, addRotForBonuses);
				pos += bonusDistance;
			}
		}
	}

	/// <summary>
	/// Places coins until normalBonusCounter exceeds minNormalBonuses. After that, each placement
	/// rolls for a special pick, and a special resets the counter; coins rolled in this state leave
	/// it unchanged, so rolling continues.
	/// </summary>
	private void PutCollectible(RaceBlock block, Vector3 pos, Quaternion rot) {
		if (currentBlockType != startingBlockPools.Length - 1) {
			if (normalBonusCounter > minNormalBonuses) {
				int typeBonus = Random.Range(0, 10);
				switch (typeBonus) {
				case 0:
					bonuses.AddLast(GetPooledObject(magnetsPool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 1:
					bonuses.AddLast(GetPooledObject(doubleMultPool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 2:
					bonuses.AddLast(GetPooledObject(shieldsPool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 3:
					bonuses.AddLast(GetPooledObject(weaponsPool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 4:
					bonuses.AddLast(GetPooledObject(coins50Pool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 5:
					bonuses.AddLast(GetPooledObject(invincibilityPool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 6:
					// Slow-motion is offered only when the character's starting top speed is above
					// 75; otherwise this roll yields a plain coin.
					if (ccs.startMaxForwardSpeed > 75f) {
						bonuses.AddLast(GetPooledObject(slowmoPool, block, pos, rot));
						normalBonusCounter = 0;
					} else {
						bonuses.AddLast(GetPooledObject(coinsPool, block, pos, rot));
					}
					break;
				default:
					bonuses.AddLast(GetPooledObject(coinsPool, block, pos, rot));
					break;
				}
			} else {
				bonuses.AddLast(GetPooledObject(coinsPool, block, pos, rot));
				normalBonusCounter++;
			}
		} else {
			// On the last starting part type, specials come from a smaller table and are picked 3
			// times in 4.
			if (normalBonusCounter > minNormalBonuses) {
				int typeBonus = Random.Range(0, 4);
				switch (typeBonus) {
				case 0:
					bonuses.AddLast(GetPooledObject(magnetsPool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 1:
					bonuses.AddLast(GetPooledObject(doubleMultPool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				case 2:
					bonuses.AddLast(GetPooledObject(coins50Pool, block, pos, rot));
					normalBonusCounter = 0;
					break;
				default:
					bonuses.AddLast(GetPooledObject(coinsPool, block, pos, rot));
					break;
				}
			} else {
				bonuses.AddLast(GetPooledObject(coinsPool, block, pos, rot));
				normalBonusCounter++;
			}
		}

		
	}
	
	private PooledObject GetPooledObject(ObjectsPool pool, RaceBlock parentBlock, Vector3 pos, Quaternion rot) {
		PooledObject nObj = new PooledObject();
		nObj.gameObject = pool.Get();
		nObj.gameObject.transform.position = pos;
		nObj.gameObject.transform.rotation = rot;
		nObj.pool = pool;
		nObj.parentRaceBlock = parentBlock;
		return nObj;
	}

	private RaceBlock GetRaceBlock(ObjectsPool pool) {
		RaceBlock nBlock = new RaceBlock();
		nBlock.go = pool.Get();
		nBlock.transform = nBlock.go.transform;
		nBlock.parentPool = pool;
		nBlock.description = nBlock.go.GetComponent<RacePartDescription>();
		nBlock.blockInex = objPoolToInd[pool];
		return nBlock;
	}

	private void ReturnRaceBlock(RaceBlock block) {
		block.parentPool.Return(block.go);
	}

	/// <summary>
	/// Shifts every tracked part, obstacle and collectible by dv, and the trigger zone only while
	/// it is active, so their layout relative to each other is kept.
	/// </summary>
	public void Translate(Vector3 dv) {
		foreach (var block in race) {
			block.transform.position += dv;
		}
		foreach (var block in bonuses) {
			block.gameObject.transform.position += dv;
		}
		foreach (var block in obstacles) {
			block.gameObject.transform.position += dv;
		}
		if (triggerZone.activeSelf == true) {
			triggerZone.transform.position += dv;
		}
	}

	public void MoveToNextPart () {
		// On the first call currentPart is still race.First and has no predecessor, so it only
		// advances. From then on one part is dropped and one appended per call, keeping three
		// parts: previous, current and next.
		if (currentPart.Previous != null) {
			currentPart = currentPart.Next;
			LinkedListNode<PooledObject> obstacleNode = obstacles.First;
			// Obstacles are appended in part order, so those of the oldest part form a prefix of
			// the list.
			while (obstacleNode != null && obstacleNode.Value.parentRaceBlock == race.First.Value) {
				obstacleNode.Value.pool.Return(obstacleNode.Value.gameObject);
				// Next is read before removal because a removed node's Next becomes null.
				obstacleNode = obstacleNode.Next;
				obstacles.RemoveFirst();
			}
			LinkedListNode<PooledObject> bonusNode = bonuses.First;
			ReturnRaceBlock(race.First.Value);
			race.RemoveFirst();
			Rigidbody character = FindObjectOfType<CharacterControl>().gameObject.rigidbody;
			while (bonusNode != null) {
				// A collectible is returned only when its part's object is inactive and it is more
				// than maxBonusDistance (100) from the character; nearer ones are kept.
				if (!bonusNode.Value.parentRaceBlock.go.activeSelf) {
					if ((bonusNode.Value.gameObject.transform.position - character.position).sqrMagnitude > maxBonusDistance * maxBonusDistance) {
						if (bonusNode.Value.gameObject.rigidbody != null) {
							bonusNode.Value.gameObject.rigidbody.velocity = Vector3.zero;
						}
						bonusNode.Value.pool.Return(bonusNode.Value.gameObject);
						LinkedListNode<PooledObject> returnedNode = bonusNode;
						bonusNode = bonusNode.Next;
						bonuses.Remove(returnedNode);
						continue;
					}
				}
				bonusNode = bonusNode.Next;
			}
		} else {
			currentPart = currentPart.Next;
		}
		// Publishes the new current part's endpoints and rotation, then appends one part to
		// replace the one dropped.
		CurrentPartDescription.SetDescript(currentPart.Value.description.isCircular, currentPart.Value.description.startPointTr.position, currentPart.Value.description.endPointTr.position, currentPart.Value.transform.rotation);   
		GenerateNewBlocks(1);
	}

	/// <summary>
	/// Returns every obstacle, collectible and part to its pool from the tail, then rebuilds
	/// through Start, which also replaces the lists and the pool index.
	/// </summary>
	public void Reset () {
		LinkedListNode<RaceBlock> lastBlock = race.Last;
		LinkedListNode<PooledObject> lastObstacle = obstacles.Last;
		LinkedListNode<PooledObject> lastBonus = bonuses.Last;
		while (lastObstacle != null) {
			lastObstacle.Value.pool.Return(lastObstacle.Value.gameObject);
			lastObstacle = lastObstacle.Previous;
			obstacles.RemoveLast();
		}
		while (lastBonus != null) {
			lastBonus.Value.pool.Return(lastBonus.Value.gameObject);
			lastBonus = lastBonus.Previous;
			bonuses.RemoveLast();
		}
		while (lastBlock != null) {
			ReturnRaceBlock(lastBlock.Value);
			lastBlock = lastBlock.Previous;
			race.RemoveLast();
		}
		Start();
	}
}
