[{"id": "player", "rank": 1, "score": 100}]
